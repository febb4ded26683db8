/// <summary>
/// Popup that loads the "Ui_Leaderboards" UI and carries no other data.
/// </summary>
public class LeaderboardsPopUp : UserInterface.System.Popup {
    protected override string UiToLoad {
        get { return "Ui_Leaderboards"; }
    }
}
