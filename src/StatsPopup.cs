using UnityEngine;
using UserInterface.System;
using Utilities;
using LANTAVAN;
using LANTAVAN.UserLog;

/// <summary>
/// Popup whose UI comes from the "UI_Stats" resource.
/// </summary>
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
