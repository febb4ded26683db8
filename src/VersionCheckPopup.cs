using LANTAVAN.Server;
using UnityEngine;
using UserInterface.System;

/// <summary>
/// Tells the player that a newer build is out. VersionCheck compares the running build with the
/// config's versions: a required update opens the MajorUpdatePopup, which has no way out, and
/// stops the game; an available update only opens this popup, once per run.
/// </summary>
public class VersionCheckPopup : Popup
{
	private const int _UPDATE_AVAILABLE = 1;
	private const int _UPDATE_REQUIRED = 2;

	private static bool _availableShown;

	private static bool _requiredShown;

	protected override string UiToLoad { get { return "Ui_VersionCheck"; } }

	/// <summary>
	/// Returns true when the game must stop for an update (and, when not blocking, also when an
	/// update is only available, so the caller can note it).
	/// </summary>
	public static bool VersionCheck(bool blocking)
	{
		int result = ConfigAssistant.VersionUpdateCheck();

		if (result == _UPDATE_REQUIRED)
		{
			Debug.Log("VersionCheckPopup - update required, latest " + ConfigAssistant.LatestVersion);
			if (!_requiredShown)
			{
				_requiredShown = true;
				PopupMachine.Spawn(new MajorUpdatePopup("Ui_MajorUpdate"), true);
			}
			return true;
		}

		if (result == _UPDATE_AVAILABLE)
		{
			Debug.Log("VersionCheckPopup - update available, latest " + ConfigAssistant.LatestVersion);
			// The boot screen is left at once, so the tip waits for the title screen's check.
			if (!blocking && !_availableShown)
			{
				_availableShown = true;
				PopupMachine.Spawn(new VersionCheckPopup());
			}
			return !blocking;
		}

		return false;
	}
}
