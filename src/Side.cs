/// <summary>
/// Lists eight compass-style directions, with Null as the zero default.
/// </summary>
public enum Side
{
	Null,
	Top,
	Bottom,
	Right,
	Left,
	TopRight,
	TopLeft,
	BottomRight,
	BottomLeft
}
