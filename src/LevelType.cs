/// <summary>
/// Lists level kinds; Normal is the zero default value.
/// </summary>
public enum LevelType
{
    Normal,
    Quest,
    Hard
}
