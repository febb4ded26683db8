/*
 * Carries the stars, score and previous stars of a won level into the Ui_Win popup, where
 * WinControl reads them.
 */
using UserInterface.System;

public class WinPopup : Popup
{
    public WinPopup(int stars, int score, int previousStars)
    {
        StarAmount = stars;
        ScoreAmount = score;
        PreviousStarAmount = previousStars;
    }

    protected override string UiToLoad { get { return "Ui_Win"; } }

    public int StarAmount { get; private set; }
    public int ScoreAmount { get; private set; }
    public int PreviousStarAmount { get; private set; }
}
