/*
 * Popup whose only customization is loading the UI resource named "UI_Stats".
 */
using UnityEngine;
using UserInterface.System;
using LANTAVAN;

public class StatsPopup : Popup
{
	protected override string UiToLoad
	{
		get
		{
			return "UI_Stats";
		}
	}
}
