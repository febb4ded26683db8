/*
 * Scrolls a material's main texture offset each frame by movement per second, wrapping each axis
 * with the remainder operator.
 */
using UnityEngine;

public class ScrollingMaterialManager : MonoBehaviour {

	public Material mat;
	
	public Vector2 movement;
	
	void Update ()
	{
		Vector2 offset = movement * Time.deltaTime;
		offset.x = (mat.mainTextureOffset.x + offset.x) % 1;
		offset.y = (mat.mainTextureOffset.y + offset.y) % 1;

		mat.mainTextureOffset = offset;
	}
}
