using UnityEngine;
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

	private static bool _shownThisSession;

	protected override string UiToLoad { get { return "Ui_RateRequest"; } }

	/// <summary>
	/// Never asks again once the player rated or closed the prompt forever; otherwise asks once a
	/// session after the first completed level. Force skips the session and level checks.
	/// </summary>
	public static void CheckRatePopup(bool force)
	{
		if (PlayerPrefs.GetInt(_PREF_NAME, 0) == 1)
			return;
		if (!force && (_shownThisSession || Mediators.ProgressionMediator.GetCompletedLevels() == 0))
			return;
		_shownThisSession = true;
		PopupMachine.Spawn(new RateRequestPopup());
	}

    public static void SetForceIgnore()
    {
		PlayerPrefs.SetInt(_PREF_NAME, 1);
    }
}
