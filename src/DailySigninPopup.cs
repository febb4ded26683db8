using UserInterface.System;

/// <summary>
/// The week's daily sign-in: days signed so far, today's gifts, sign today or make up a missed day.
/// </summary>
public class DailySigninPopup : Popup
{
	protected override string UiToLoad { get { return "Ui_DailySignin"; } }
}
