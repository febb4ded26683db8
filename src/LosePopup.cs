/*
 * Popup that loads "Ui_Lose" and carries, fixed at construction, the attempt number and whether
 * the loss came from quitting or a burner; LoseControl reads them.
 */
using UserInterface.System;

public class LosePopup: Popup
{
    public LosePopup(int attempt, bool isFromQuit = false, bool isFromBurner = false)
    {
        IsFromQuit = isFromQuit;
        IsFromBurner = isFromBurner;
        Attempt = attempt;
    }

    protected override string UiToLoad
    {
        get { return "Ui_Lose"; }
    }

    public bool IsFromQuit { get; private set; }

    public bool IsFromBurner { get; private set; }

    public int Attempt { get; private set; }
}
