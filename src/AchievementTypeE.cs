/// <summary>
/// Lists the categories an achievement can track; Level is the default.
/// </summary>
public enum AchievementTypeE
{
    Level,
    Chapter,
    Score,
    Cross,
    Pot,
    Bomb,
    Item
}
