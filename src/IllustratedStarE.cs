/// <summary>
/// Lists three ordinal star slots, First through Third.
/// </summary>
public enum IllustratedStarE
{
  First,
  Second,
  Third
}
