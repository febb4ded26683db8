/*
 * Moves a plane transform along a Bezier spline over a fixed three seconds, at a steady speed
 * along the path. FlyOff first builds a curve that maps the fraction of time elapsed to a spline
 * parameter, based on the arc length summed over 100 samples. It then starts Fly, which evaluates
 * that curve each frame, positions and rotates the plane, and shrinks it near the end. With
 * autoPlay set, the flight starts on Start.
 */
using UnityEngine;
using System.Collections;
using LANTAVAN.Localization;
using UserInterface.States;

public class LandingPlane : MonoBehaviour
{

	public BezierSpline path;
	public Transform plane;
	public AnimationCurve normaliser;
	public Animator anim;

	public bool autoPlay;

	// Use this for initialization
	void Start ()
	{
	    if (autoPlay)
	    {
	        FlyOff();
	    }
	}
	
	public void FlyOff()
	{
        normaliser = CreateNormaliseCurve(0);
	    StartCoroutine(Fly());

        AudioController.Instance.PlaySound("Plane");
        
	}

    private IEnumerator Fly()
    {
		anim.SetTrigger("Grow");

		bool shrinking = false;

        float startTime = Time.time;
        float t = 0;
        float elapsed = 0;

        float dur = 3; 

        while (elapsed < 1)
        {
            // elapsed can exceed 1 on the last frame; that frame is still evaluated and moved
            // before the loop exits.
            elapsed = (Time.time - startTime) / dur;
            t = normaliser.Evaluate(elapsed);
            MovePlane(t);

            // Shrink is triggered only once, when the spline parameter first passes 0.94.
            if (t > 0.94f && !shrinking)
            {
            	shrinking = true;
            	anim.SetTrigger("Shrink");
            }

            yield return null;
        }
    }

    private void MovePlane(float normPos)
    {
        plane.position = path.GetPoint(normPos);
        Vector3 v = path.GetVelocity(normPos).normalized;
        // Rotates around Z so the plane faces its direction of travel in the XY plane.
        float zAngle = (Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg);
        plane.rotation = Quaternion.AngleAxis(zAngle, Vector3.forward);
    }

    private AnimationCurve CreateNormaliseCurve(float radius)
    {
        float[] lengths = new float[100];//vernier counting lengths
        float sum = 0;
        Vector3 prevPos = path.GetPoint(0);
        for (int i = 0; i < lengths.Length; i++)
        {
            // Stores the running distance at parameters 0, 0.01, … 0.99.
            Vector3 nextPos = GetOffsetPos(i / 100f, radius);
            float distance = Vector3.Distance(prevPos, nextPos);

            sum += distance;
            lengths[i] = sum;

            prevPos = nextPos;
        }
        // With the zero radius FlyOff passes, entry 0 is the zero distance from the start to
        // itself; it is overwritten with entry 1.
        lengths[0] = lengths[1];
        Vector2[] points = new Vector2[100];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new Vector2(i / 100f, lengths[i] / sum);
        }

        Keyframe[] keys = new Keyframe[100];
        for (int i = 0; i < keys.Length; i++)
        {
            // Keys are inverted: key time is the arc-length fraction and key value the spline
            // parameter. Evaluating at a time fraction therefore gives the parameter reached at
            // that share of the path, which keeps the speed even.
            keys[i] = new Keyframe(points[i].y, points[i].x);
            keys[i].tangentMode = 2;
        }
        AnimationCurve curve = new AnimationCurve(keys);
        for (int i = 0; i < 100f; i++) curve.SmoothTangents(i, 0);

        return curve;
    }

    public static Vector3 FindPerpendicular(Vector3 dir)
    {
        // Unit vector perpendicular to dir within the XY plane.
        return -Vector3.Cross(dir, Vector3.forward).normalized;
    }

    private Vector3 GetOffsetPos(float time, float offset)
    {
        Vector3 normal = FindPerpendicular(path.GetDirection(time));
        Vector3 pos = path.GetPoint(time);
        // With offset 0, as FlyOff uses, this is just the spline point.
        return pos + normal * offset;
    }
}
