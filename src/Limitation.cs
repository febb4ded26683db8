/// <summary>
/// Lists whether a level limits the player by moves or by time.
/// </summary>
public enum Limitation
{
  Moves,
  Time
}
