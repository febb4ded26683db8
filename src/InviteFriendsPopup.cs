/*
 * Popup whose UiToLoad names the UI resource for inviting friends.
 */
using UserInterface.System;

public class InviteFriendsPopup : Popup
{
	protected override string UiToLoad
	{
		get
		{
			return "UI_InviteFriends";
		}
	}
}
