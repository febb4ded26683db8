using UserInterface.System;

/// <summary>
/// Popup for detailing the function of the booster prior to using it.
/// </summary>
public class BoosterHelpPopup : Popup
{
    #region Initialisation

    /// <summary>
    /// Creates a popup for in-game boosters.
    /// </summary>
    public BoosterHelpPopup()
    {
        // The flag picks the prefab in UiToLoad, and this constructor always picks the in-game
        // one.
        _preBoosters = false;

        ShowMatchbox = false;
        ShowFirework = false;
    }

    /// <summary>
    /// Creates a popup for pre-game boosters.
    /// </summary>
    public BoosterHelpPopup(bool showMatchbox, bool showFirework)
    {
        // Pre-game mode loads a separate prefab whose control reads ShowMatchbox and ShowFirework.
        _preBoosters = true;

        ShowMatchbox = showMatchbox;
        ShowFirework = showFirework;
    }

    #endregion

    #region Popup Overrides

    protected override string UiToLoad
    {
        get { return _preBoosters ? "UI_PreBoosterHelp" : "UI_BoosterHelp"; }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Whether the matchbox should be displayed, if in pre-game mode.
    /// </summary>
    public bool ShowMatchbox { get; private set; }

    /// <summary>
    /// Whether the firework should be displayed, if in pre-game mode.
    /// </summary>
    public bool ShowFirework { get; private set; }

    #endregion

    #region Variables

    /// <summary>
    /// Set only by the constructors, so the prefab choice is fixed for the life of the popup.
    /// </summary>
    private readonly bool _preBoosters;

    #endregion
}
