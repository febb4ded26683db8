using LANTAVAN.Server;
using UserInterface.System;

/// <summary>
/// Popup that is displayed when a booster has been unlocked.
/// </summary>
public class BoosterUnlockedPopup : Popup
{
    public BoosterUnlockedPopup(string booster, BoosterType type, int amount)
    {
        Booster = booster;
        // The goods are granted when the popup object is built, whether or not the UI ever shows.
        GameStateAssistant.UpdateVirtualGoods(type, amount);
    }

    protected override string UiToLoad
    {
        get { return "Ui_BoosterUnlocked"; }
    }

    /// <summary>
    /// The name suffix used to build asset and localisation keys in the control.
    /// </summary>
    public string Booster { get; private set; }
}
