/*
 * Stores Bezier points and mode index arrays in a serializable form.
 */
using UnityEngine;

public struct BezierSerializable
{
	public Vector3Serializable[] points;
	public int[] modeIndexs;
}
