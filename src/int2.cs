/// <summary>
/// A pair of integer coordinates, x and y, with no behavior.
/// </summary>
public struct int2
{
	public int x, y;
}
