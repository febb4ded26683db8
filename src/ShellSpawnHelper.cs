/*
 * Holds wall, roof, floor and alcove transforms plus attachment points; it has no behaviour, so
 * other code reads the fields directly.
 */
using UnityEngine;

public class ShellSpawnHelper : MonoBehaviour
{
    public Transform backWallTransform;
    public Transform rightWallTransform;
    public Transform leftWallTransform;
    public Transform roofTransform;

    public Transform middleFloorTransform;

    public Transform alcoveBackWall;
    public Transform alcoveSpecialFeature;

    public Transform backWallPoint;
    public Transform backgroundObjectsPoint;
    public Transform wallLightPoint;
}
