/*
 * Applies a configured sorting layer name and order to the renderer this object uses: a plain
 * Renderer, the Renderer found through a ParticleSystem, or a TrailRenderer. It runs on Start, and
 * Refresh is public so the values can be reapplied after the fields change.
 */
using UnityEngine;

public class SetSortingLayer : MonoBehaviour
{
    public enum SortingLayerType
    {
        Mesh,
        Particle,
        Trail
    }

    public SortingLayerType type;

    public string sortingLayerName;

    public int sortingOrder;

    void Start()
    {
        Refresh();
    }

    public void Refresh()
    {
        switch(type)
        {
            case SortingLayerType.Mesh:

                gameObject.GetComponent<Renderer>().sortingLayerName = sortingLayerName;
                gameObject.GetComponent<Renderer>().sortingOrder = sortingOrder;

                break;

            case SortingLayerType.Particle:

                // Both the Mesh and Particle cases end up setting the Renderer on this same
                // GameObject.
                GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = sortingLayerName;
                GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sortingOrder;

                break;

            case SortingLayerType.Trail:

                TrailRenderer tRender = GetComponent<TrailRenderer>();
                tRender.sortingLayerName = sortingLayerName;
                tRender.sortingOrder = sortingOrder;

                break;

        }
    }
}
