/// <summary>
/// Lists control point modes; Free is the zero default value.
/// </summary>
public enum BezierControlPointMode
{
	Free,
	Aligned,
	Mirrored
}
