/*
 * Scales the background uniformly with the camera's orthographic size, never below minSize.
 * Example: size 8 gives scale 1.6, and size 3 gives 1.
 */
using UnityEngine;

public class BackgroundScaler : MonoBehaviour
{
	public Camera targetCamera;
	public float minSize = 5f;
	public float multiplier = 0.2f;

	private void LateUpdate()
	{
		transform.localScale = Vector3.one * Mathf.Max(minSize, targetCamera.orthographicSize) * multiplier;
	}
}
