using LANTAVAN.Server;
using UnityEngine;

/// <summary>
/// Popup asking the player to rate the game.
/// </summary>
public class RateRequestControl : AnimatedPopupControl
{
	#region Methods

    public override void BeginPopup()
	{
		// Reports the opening before the base popup starts.
		AnalyticsMediator.FireEvent("General:RateUs:Opened");

        base.BeginPopup();
    }

    /// <summary>
    /// Link the player to the game's page on the app store.
    /// </summary>
    public void GoToRateUs()
    {
        // Both rating and closing forever mark the prompt as ignored; maybe later does not.
        RateRequestPopup.SetForceIgnore();

        AnalyticsMediator.FireEvent("General:RateUs:Rate");
        Application.OpenURL(ConfigAssistant.StoreUrl);
        Close();
    }

    /// <summary>
    /// Close this popup.
    /// </summary>
    public void CloseForever()
    {
        AnalyticsMediator.FireEvent("General:RateUs:Close");
        RateRequestPopup.SetForceIgnore();
        Close();
    }

    /// <summary>
    /// Close this popup, allow future prompts.
    /// </summary>
    public void MaybeLater()
    {
        AnalyticsMediator.FireEvent("General:RateUs:MaybeLater");
        Close();
    }

	#endregion
}
