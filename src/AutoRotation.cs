using UnityEngine;

/// <summary>
/// Spins its object continuously at a fixed rate per axis.
/// </summary>
public class AutoRotation : MonoBehaviour {
	[SerializeField,Header("Rotation Per Second")]
	Vector3 _amount;

	Transform _transform;

	void Start() {
		// Caches the transform so Update avoids the property lookup every frame.
		_transform = transform;
	}

	// Update is called once per frame
	void Update () {
		// Scaling by deltaTime makes _amount degrees per second. For example, (0, 90, 0) gives a
		// quarter turn each second whatever the frame rate.
		_transform.Rotate( _amount * Time.deltaTime );
	}
}
