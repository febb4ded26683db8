/// <summary>
/// Popup that loads "Ui_LevelLeaderboard" and carries the level number that LevelLeaderboardControl
/// reads.
/// </summary>
public class LevelLeaderboardPopup : UserInterface.System.Popup {
    public readonly int level;
    public LevelLeaderboardPopup(int level) {
        this.level = level;
    }
    protected override string UiToLoad {
        get { return "Ui_LevelLeaderboard"; }
    }
}
