/*
 * Holds the title, description and upgrade flag that AnnounceControl reads, and loads the
 * "Ui_Announce" UI resource.
 */
using UserInterface.System;

public class AnnouncePopop : Popup
{
	public bool IsUpgrade = false;
	public string Title = string.Empty;
	public string Desc = string.Empty;

	public AnnouncePopop(string title, string desc, bool isUpgrade = false)
	{
		Title = title;
		Desc = desc;
		IsUpgrade = isUpgrade;
	}

	protected override string UiToLoad
	{
		get
		{
			return "Ui_Announce";
		}
	}
}
