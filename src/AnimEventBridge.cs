/*
 * Forwards each OnEventFired call to the serialized UnityEvent's listeners, skipping when
 * unassigned.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimEventBridge : MonoBehaviour {

	public UnityEvent subscriptions;

	public void OnEventFired() {
		if(subscriptions != null)
			subscriptions.Invoke();
	}
}
