/// <summary>
/// Lists the conditions under which a deal expires; Never is the default.
/// </summary>
public enum DealExpiration
{
	Never,
	PartiallyOwned,
	Owned,
	ContentOwned,
	Time
}
