using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.UI;

namespace Gamestrap{
	/// <summary>
	/// Tints a UI mesh from a top colour down to a bottom colour.
	/// </summary>
	[AddComponentMenu("UI/Gamestrap UI/Gradient")]
	public class GradientEffect : BaseMeshEffect {

		public Color top = Color.white;
		public Color bottom = Color.white;
		
		public override void ModifyMesh(VertexHelper vh) {
			
			//if the effect is off, bugger out! :)
			if (!IsActive()) return;
			
			// List of vertices
			List<UIVertex> vertexList = new List<UIVertex>();
			
			// Fills our vertex list with current UI element's vertices
			vh.GetUIVertexStream(vertexList);
			
			// Runs our modify method and passes vertexList
			ModifyVertices(vertexList);
			
			// Clear our vertexHelper stream, just to be safe :)
			vh.Clear();
			
			// Passes our altered vertices back into vertexHelper
			vh.AddUIVertexTriangleStream(vertexList);
		}		
		
		// Alters our Text UI component's mesh vertices as needed
		public void ModifyVertices( List<UIVertex> vertexList ) {
			
			// Don't run this method if the effect is turned off (checkbox)
			if (!IsActive() || vertexList.Count < 4) return;
			
			// Six vertices is one quad as two triangles; colours are set directly, replacing the
			// vertex colour, with the top row at indices 1 to 3.
			if(vertexList.Count == 6) {
				SetVertexColor(vertexList, 0, bottom);
				SetVertexColor(vertexList, 1, top);
				SetVertexColor(vertexList, 2, top);
				SetVertexColor(vertexList, 3, top);
				SetVertexColor(vertexList, 4, bottom);
				SetVertexColor(vertexList, 5, bottom);
			} else {
				
				// lowest and highest y over all vertices; the first and last vertex are not the
				// top and bottom for every mesh (a sliced image starts at its bottom)
				float bottomY = vertexList[0].position.y;
				float topY = bottomY;
				for (int i = 1; i < vertexList.Count; i++) {
					bottomY = Mathf.Min(bottomY, vertexList[i].position.y);
					topY = Mathf.Max(topY, vertexList[i].position.y);
				}
				
				// height of the text block
				float height = topY - bottomY;
				
				for (int i = 0; i < vertexList.Count; i++) {
					
					UIVertex uiVertex = vertexList[i];
					// Multiplies by the existing vertex colour, so text colour is kept. A height
					// of zero divides by zero and gives an invalid lerp factor.
					uiVertex.color = uiVertex.color * Color.Lerp(bottom, top,  (uiVertex.position.y - bottomY) / height);
					vertexList[i] = uiVertex;
				}
			}
		}

		private void SetVertexColor(List<UIVertex> vertexList, int index, Color color) {
			UIVertex v = vertexList[index];
			v.color = color;
			vertexList[index] = v;			
		}
	}
}
