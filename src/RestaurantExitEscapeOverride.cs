/*
 * Replaces a tip's escape action with a generic popup built from localization keys: a title, a
 * body and one confirm button, spawned through the popup machine.
 */
using LANTAVAN;
using UserInterface;
using UserInterface.Popups;
using UserInterface.System;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.States;

public class RestaurantExitEscapeOverride : TipEscapeOverride 
{
	public override void EscapeOverride()
	{
		var gp = new GenericPopup("tutRestLockTitle", "tutRestLockBody", CloseTrigger.HandleSelf);
        gp.AddButton("tutRestLockButton", ButtonStyle.Confirm);
		
        PopupMachine.Spawn(gp);
	}
}
