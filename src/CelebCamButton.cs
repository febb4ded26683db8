/*
 * Opens the celebrity wall popup with a pop sound and an analytics event, then destroys this
 * button's own GameObject.
 */
using UnityEngine;
using UserInterface.System;

public class CelebCamButton : MonoBehaviour
{
	public void OpenCelebWall()
	{
		PopupMachine.Spawn(new CelebWallPopup(), false);
		AudioController.Instance.PlaySound("UI_Pop", 1f, false, 0.1f, 0, 1, false);
		AnalyticsMediator.FireEvent("Restaurant:Buttons:Pressed Cam");
		Destroy(gameObject);
	}
}
