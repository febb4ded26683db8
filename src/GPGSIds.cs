/// <summary>
/// Holds the leaderboard id string as a compile-time constant.
/// </summary>
public static class GPGSIds
{
  public const string leaderboard_highscores = "YOUR_LEADERBOARD_ID";
}
