/// <summary>
/// One thing a celebrity wants: the hint toot that names it and the restaurant item that meets it.
/// </summary>
public class CelebrityRequirement
{
	public int tootId;
	public string targetItem;

	public CelebrityRequirement(int toot, string item)
	{
		tootId = toot;
		targetItem = item;
	}
}
