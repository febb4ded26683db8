using System;

/// <summary>
/// A pair of whole numbers: a screen resolution (x wide, y high) or an event's progress and reward index.
/// </summary>
[Serializable]
public class IntVector2
{
	public int x;
	public int y;

	public IntVector2()
	{
	}

	public IntVector2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
