/*
 * Carries the coin amount and an optional callback that AdRewardControl reads on open, and loads
 * the "Ui_AdReward" UI.
 */
using UserInterface.System;

public class AdRewardPopup : Popup
{
    public int Amount { get; private set; }
    public System.Action Callback { get; private set; }

    public AdRewardPopup(int amount, System.Action callback = null)
    {
        this.Amount = amount;
        this.Callback = callback;
    }

    protected override string UiToLoad
    {
        get
        {
            return "Ui_AdReward";
        }
    }
}
