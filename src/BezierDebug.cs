/*
 * Moves the object backward along the spline in a loop. _ticker gains 0.5 per second and wraps at
 * 1, so each pass takes two seconds.
 */
using UnityEngine;

public class BezierDebug : MonoBehaviour {
	
	public BezierSpline spline;
	float _ticker = 0f;
	
	void Update () {
		
		_ticker = (_ticker + Time.deltaTime * 0.5f) % 1f;
		
		transform.position = spline.GetPoint(1f - _ticker);
	}
}
