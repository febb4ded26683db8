using UserInterface.System;

/// <summary>
/// Shows the game's credits; its close button ends it (AnimatedPopupControl.Close).
/// </summary>
public class CreditsPopup : Popup
{
	protected override string UiToLoad { get { return "UI_Credits"; } }
}
