/*
 * A Graphic that emits an empty mesh, so it draws nothing while still occupying its rect.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmptyGraphic : Graphic
{
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
    }
}
