/*
 * Popup whose only customization is loading the UI resource named "UI_SubmitQuestion".
 */
using UnityEngine;
using UserInterface.System;

public class SubmitQuestionPopup : Popup
{
	protected override string UiToLoad
	{
		get
		{
			return "UI_SubmitQuestion";
		}
	}
}
