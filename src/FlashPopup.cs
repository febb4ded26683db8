/*
 * Popup data that loads the "Ui_Flash" prefab driven by FlashControl.
 */
using UserInterface.System;

public class FlashPopup : Popup
{
    protected override string UiToLoad
    {
        get { return "Ui_Flash"; }
    }
}
