using System;
using BraleTix.Net;
using SocialModule;
using LANTAVAN.Server;
using LANTAVAN.Utilities;
using UnityEngine;
using UserInterface.States;
using UserInterface.System;

/// <summary>
/// Persists across scenes and turns pause/resume into focus events, a save and an options tap, and quit into a save and a logout.
/// </summary>
public class FocusDetector : MonoBehaviour
{
    private DateTime? _focusLost;

    public delegate void FocusChange(bool isFocused);

    public static event FocusChange OnFocusChanged;

    private void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public void OnApplicationPause(bool pause)
    {
        // Pause true means the app is going to the background; false means it came back.
        if (Log.Validate(Log.Type.Server, Log.Verbosity.Info)) Debug.Log("OnApplicationPause() - Paused: " + pause);

        if (pause)
            FocusLost();
        else
            FocusGained();
    }

    public void OnApplicationQuit()
    {
        if (Log.Validate(Log.Type.Server, Log.Verbosity.Info)) Debug.Log("OnApplicationQuit() - UserId: " + SocialMediator.FenreNixNetwork.UserId);
        // Every quit ends here (Application.Quit calls it too): what was earned since the last save is kept, as on pause.
        Save();
        SocialMediator.FenreNixNetwork.Logout();
    }

    private void FocusLost()
    {
        if (OnFocusChanged != null)
            OnFocusChanged(false);

        // Opens options on pause only when a game is running and no popup is already showing.
        if (GameControl.Instance != null && PopupMachine.IsPopupActive == false)
            GameControl.Instance.TapOptions();

        // Server time, not device time, is stored so the pause moment is not affected by the
        // device clock.
        _focusLost = NetManager.Instance.ServerTimeUTC;

        Save();
    }

    private void FocusGained()
    {
        if (OnFocusChanged != null)
            OnFocusChanged(true);

        Load();
    }

    /// <summary>
    /// Only signed-up users are saved; the argument is passed as false.
    /// </summary>
    private void Save()
    {
        if (UserAssistant.IsUserSignedUp())
        {
            UserAssistant.Save(false);
        }
    }

    private void Load()
    {
        var localFocusLost = _focusLost;
        if (localFocusLost.HasValue)
        {
            if (UserAssistant.IsUserSignedUp() && UserAssistant.IsUserSignedUp())
            {
            }
        }
    }
}
