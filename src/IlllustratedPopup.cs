/*
 * Popup descriptor for the "Ui_Illlustrated" UI; ShowWin tells the items whether to judge
 * completion.
 */
using UserInterface.System;

public class IlllustratedPopup : Popup
{
	public bool ShowWin;

	public IlllustratedPopup(bool showWin = false)
	{
		ShowWin = showWin;
	}

	protected override string UiToLoad
	{
		get
		{
			return "Ui_Illlustrated";
		}
	}
}
