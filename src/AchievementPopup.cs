/*
 * Popup descriptor that loads the "Ui_Achievement" UI resource.
 */
using UserInterface.System;

public class AchievementPopup : Popup 
{
	protected override string UiToLoad { get { return "Ui_Achievement"; } }
}
