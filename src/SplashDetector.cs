/*
 * Static handle to the most recently awakened SplashDetector, whose transform other effects use as
 * an anchor. The getters dereference Detector directly, so one must exist in the scene.
 */
using UnityEngine;

public class SplashDetector : MonoBehaviour
{
	public static SplashDetector Detector { get; private set; }

	public static Vector3 GetPosition()
	{
		return Detector.transform.position;
	}

	public static Transform GetTransform()
	{
		return Detector.transform;
	}

	public static float GetY()
	{
		return GetPosition().y;
	}

	void Awake()
	{
		Detector = this;
	}
}
