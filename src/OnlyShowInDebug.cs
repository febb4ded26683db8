/*
 * Destroys its own GameObject on Start, removing whatever it is attached to at runtime.
 */
using UnityEngine;

public class OnlyShowInDebug : MonoBehaviour
{
	private void Start()
	{
		Destroy(this.gameObject);
	}
}
