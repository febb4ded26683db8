/*
 * Deactivates its game object once it has stayed active longer than _disableAfter seconds; each
 * activation starts from zero.
 */
using UnityEngine;

public class AnimationPostDisable : MonoBehaviour {
	[SerializeField] private float _disableAfter = 2f;
	private float _ticker;

	void OnEnable() {
		_ticker = 0;
	}

	void OnDisable() {
		_ticker = 0;
	}

	void Update () {
		_ticker = _ticker + Time.deltaTime;
		if (_ticker > _disableAfter) {
			_ticker = 0;
			gameObject.SetActive(false);
		}
	}
}
