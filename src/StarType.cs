/// <summary>
/// Lists three ordinal star ranks, First through Third.
/// </summary>
public enum StarType
{
  First,
  Second,
  Third
}
