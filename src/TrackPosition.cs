using UnityEngine;

/// <summary>
/// Keeps this object at the world position of the transform it tracks, e.g. a hint hand kept over
/// a button that a layout moves.
/// </summary>
public class TrackPosition : MonoBehaviour
{
	public Transform tracking;

	private void LateUpdate()
	{
		if (tracking == null)
		{
			return;
		}
		transform.position = tracking.position;
	}
}
