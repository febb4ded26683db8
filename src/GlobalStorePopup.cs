/*
 * Popup whose UiToLoad names the UI resource for the global store.
 */
using UserInterface.System;

public class GlobalStorePopup : Popup
{
	protected override string UiToLoad
	{
		get
		{
			return "UI_GlobalStore";
		}
	}
}
