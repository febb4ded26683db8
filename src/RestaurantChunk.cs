/*
 * One 2-unit restaurant slot: spawn-point transforms that RestaurantBuilder parents items to, plus
 * references to the items currently placed, so a rebuild can destroy and replace each one.
 */
using UnityEngine;

public class RestaurantChunk : MonoBehaviour
{
    public Transform spawnHolder;
    public Transform shellSpawn;
    public Transform floorSpawn;
    public Transform middleWallSpawn;
    public Transform middleFloorSpawn;
    public Transform middleRoofSpawn;
    public Transform backFloorSpawn;
    public Transform frontFloorSpawn;
    public Transform middleWallLightSpawn;
    public Transform lecternSpawn;
    public Transform maitraDSpawn;

    public GameObject shellObject;
    public GameObject floorObject;
    public GameObject middleWallObject;
    public GameObject middleFloorObject;
    public GameObject middleRoofObject;
    public GameObject backFloorObject;
    public GameObject frontFloorObject;
    public GameObject middleWallLightObject;

    public GameObject lecternObject;

    public GameObject maitraDObject;

    public bool isAlcove;

    /// <summary>
    /// Flags the chunk so BuildForeground and BuildBackground skip it, moves the holder to local z
    /// 2 and sets the wall, table and roof points to fixed local offsets with negative z.
    /// </summary>
    public void CreateAlcove()
    {
        isAlcove = true;

        spawnHolder.localPosition = new Vector3(0, 0, 2);
        middleWallSpawn.localPosition = new Vector3(0, 0, -1);

        middleFloorSpawn.localPosition = new Vector3(0, -1.0f, -1.5f);
        middleRoofSpawn.localPosition = new Vector3(0, 1.0f, -1.5f);
    }

    /// <summary>
    /// Returns the given transform's local or world position, shifted 1 unit toward negative z; the
    /// parameter hides the component's own transform.
    /// </summary>
    public Vector3 ReturnAlcoveDepths(Transform transform, bool local = true)
    {
        if(local)
            return new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z -1);
        else
            return new Vector3(transform.position.x, transform.position.y, transform.position.z -1);
    }
}
