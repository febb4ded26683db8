using LANTAVAN;
using LANTAVAN.UserLog;
using LANTAVAN.Mediators.Tutorial;
using UserInterface;
using UserInterface.Popups;
using UserInterface.System;
using PlayfabModule;
using UnityEngine;
using Utilities;
using UnityEngine.UI;
using UserInterface.States;

/// <summary>
/// On back/escape, closes the linked popup instead of the tip's default escape.
/// </summary>
public class FBLoginEscapeOverride : TipEscapeOverride 
{
	public PopupControl popupToClose;
	
	public override void EscapeOverride()
	{
        popupToClose.Close();
	}
}
