using UnityEngine;

/// <summary>
/// Sorts transparent objects by depth: each 0.1 of Z lowers the queue by 1, e.g. z 0 gives 3090 and
/// z 1 gives 3080.
/// </summary>
public class DrawOrderController : MonoBehaviour
{
    void Start()
    {
        // Writes to this renderer's own material instance, so each object keeps its own queue.
        GetComponent<Renderer>().material.renderQueue = 3100 - (int)((transform.position.z + 1) * 10);
    }
}
