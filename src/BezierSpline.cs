/*
 * A chain of cubic Bezier curves sharing end points: points holds 3n + 1 local-space control
 * points for n curves. t runs from 0 to 1 over the whole chain, each curve taking an equal share.
 */
using UnityEngine;

public class BezierSpline : MonoBehaviour {

	public Vector3[] points;

	public Vector3 GetPoint (float t) {
		int i = CurveStart(ref t);
		return transform.TransformPoint(Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t));
	}

	public Vector3 GetVelocity (float t) {
		int i = CurveStart(ref t);
		// As in BezierCurve, subtracting the position leaves only rotation and scale applied.
		return transform.TransformPoint(Bezier.GetFirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], t)) - transform.position;
	}

	public Vector3 GetDirection (float t) {
		return GetVelocity(t).normalized;
	}

	/// <summary>
	/// Turns t over the chain into t on one curve and returns that curve's first point index.
	/// </summary>
	int CurveStart (ref float t) {
		int curves = (points.Length - 1) / 3;
		int i;
		if (t >= 1f) {
			t = 1f;
			i = curves - 1;
		}
		else {
			t = Mathf.Clamp01(t) * curves;
			i = (int)t;
			t -= i;
		}
		return i * 3;
	}

	/// <summary>
	/// Unity calls Reset when the component is added: one straight curve along x.
	/// </summary>
	public void Reset () {
		points = new Vector3[] {
			new Vector3(1f, 0f, 0f),
			new Vector3(2f, 0f, 0f),
			new Vector3(3f, 0f, 0f),
			new Vector3(4f, 0f, 0f)
		};
	}
}
