using UserInterface.System;

/// <summary>
/// Popup where the player edits the name, gender, constellation and age of the profile.
/// </summary>
public class UserInfoPopup : Popup
{
	protected override string UiToLoad { get { return "UI_UserInfo"; } }
}
