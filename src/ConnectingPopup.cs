/*
 * Carries the data that ConnectingControl reads: the connection stage, the callback to run when
 * the flow ends and an error text. The factory methods are the usual way to build one. Success and
 * Disconnected popups fire their analytics event as soon as they are constructed, not when they
 * are shown. UiToLoad turns the stage into the UI resource to load.
 */
using SocialModule;
using LANTAVAN.Localization;
using UserInterface.System;

public class ConnectingPopup : Popup
{
    private readonly ConnectingControl.ConnectionType _type;

    public readonly System.Action<Result> onConnected;
    public readonly string error;

    /// <summary>
    /// Three known error codes are swapped for localized text before storing. Any other value is
    /// kept raw, so "TimeOut" becomes the "connectingTimeOut" text while a numeric status string
    /// passes through unchanged.
    /// </summary>
    public ConnectingPopup(ConnectingControl.ConnectionType type, System.Action<Result> callback, string error = "")
    {
        _type = type;
        this.onConnected = callback;

        if (type == ConnectingControl.ConnectionType.Success)
        {
            AnalyticsMediator.FireSocialLogin("FenreNix", "Popup");
        }

        if (type == ConnectingControl.ConnectionType.Disconnected)
        {
            AnalyticsMediator.FireEvent("Social:FenreNix:Logout");
        }

        if (error == "TimeOut")
        {
            error = LocalizationMediator.Localize("connectingTimeOut");
        }
        else if (error == "OtherCause")
        {
            error = LocalizationMediator.Localize("connectingOtherCause");
        }
        else if (error == "User Not Registered")
        {
            error = LocalizationMediator.Localize("connectingUserNotRegistered");
        }

        this.error = error;
    }

    protected override string UiToLoad
    {
        get
        {
            switch (_type)
            {
                case ConnectingControl.ConnectionType.Connecting: return "UI_Connecting";
                case ConnectingControl.ConnectionType.Success: return "UI_ConnectSuccess";
                case ConnectingControl.ConnectionType.Failure: return "UI_ConnectFailed";
                case ConnectingControl.ConnectionType.Disconnected: return "UI_Disconnected";
                // Unknown stages fall back to the connecting UI.
                default: return "UI_Connecting";
            }
        }
    }

    public static ConnectingPopup Connect(System.Action<Result> callback)
    {
        return new ConnectingPopup(ConnectingControl.ConnectionType.Connecting, callback, string.Empty);
    }

    public static ConnectingPopup Success(System.Action<Result> callback)
    {
        return new ConnectingPopup(ConnectingControl.ConnectionType.Success, callback, string.Empty);
    }

    /// <summary>
    /// The error string goes through the code-to-text mapping in the constructor.
    /// </summary>
    public static ConnectingPopup Failure(System.Action<Result> callback, string error)
    {
        return new ConnectingPopup(ConnectingControl.ConnectionType.Failure, callback, error);
    }

    public static ConnectingPopup Disconnect(System.Action<Result> callback)
    {
        return new ConnectingPopup(ConnectingControl.ConnectionType.Disconnected, callback, string.Empty);
    }
}
