using UserInterface.System;

/// <summary>
/// Popup asking the player to rate the game.
/// </summary>
public class RateRequestPopup : Popup
{
	/// <summary>
	/// Preference name for the rate prompt.
	/// </summary>
	private const string _PREF_NAME = "RatePopUp";

	protected override string UiToLoad { get { return "Ui_RateRequest"; } }

    public static void SetForceIgnore()
    {
    }
}
