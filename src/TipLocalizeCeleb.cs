/*
 * Fills the {0} slot of the localized text with the visiting celebrity's name, or "a celebrity"
 * when none is visiting, before passing the text on to be shown.
 */
using LANTAVAN;
using LANTAVAN.Localization;
using UserInterface;
using UserInterface.Popups;
using UserInterface.System;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.States;

public class TipLocalizeCeleb : LocalizeUGUI {
    protected override void SetText(string text)
    {
		string celebName = CelebrityHandler.VisitingCelebrity != null ? CelebrityHandler.VisitingCelebrity.chosenCelebrity.name : "a celebrity";
        text = string.Format(text, celebName);
        base.SetText (text);
    }
}
