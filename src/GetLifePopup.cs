/*
 * Popup whose UiToLoad names the UI resource for the lives popup.
 */
using UserInterface.System;

public class GetLifePopup : Popup
{
	protected override string UiToLoad
	{
		get
		{
			return "UI_GetLife";
		}
	}
}
