using UnityEngine;

/// A shared camera for the ui
public class UiCamera : MonoBehaviour {

	/// <summary>
	/// Set by whichever UiCamera wakes last; null until one exists.
	/// </summary>
	public static Camera Camera { get; private set; }
	
	private void Awake()
	{
		Camera = GetComponent<Camera>();
	}
}
