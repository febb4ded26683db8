/*
 * Carries the cloud user and the result callback to SaveConflictControl, which reads both in
 * BeginPopup. The popup loads the "UI_SaveConflict" UI.
 */
using SocialModule;
using LANTAVAN.Server.Core.LocalData;

public class SaveConflictPopup : UserInterface.System.Popup
{
    public readonly System.Action<Result> callback;

    public readonly User altUser;

    public SaveConflictPopup(User altUser, System.Action<Result> callback)
    {
        this.callback = callback;
        this.altUser = altUser;
    }

    protected override string UiToLoad
    {
        get
        {
            return "UI_SaveConflict";
        }
    }
}
