/// <summary>
/// Enumerates field target kinds; Score is the zero default value.
/// </summary>
public enum FieldTarget
{
  Score,
  Jelly,
  Block,
  Color,
  SugarDrop,
  TutorialScore,
  BombFire,
  SugarOnly
}
