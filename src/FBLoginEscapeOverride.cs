/*
 * Makes the tip's escape action close a chosen popup instead of running the tip's default escape
 * handling.
 */
using LANTAVAN;
using UserInterface;
using UserInterface.Popups;
using UserInterface.System;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.States;

public class FBLoginEscapeOverride : TipEscapeOverride 
{
	public PopupControl popupToClose;
	
	public override void EscapeOverride()
	{
        popupToClose.Close();
	}
}
