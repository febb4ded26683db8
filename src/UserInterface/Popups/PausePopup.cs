/*
 * Describes the pause popup by the UI resource it loads and holds no state.
 */
using UserInterface.System;

namespace UserInterface.Popups
{
    /// <summary>
    /// Pause popup.
    /// </summary>
    public class PausePopup : Popup
    {
    	protected override string UiToLoad { get { return "Ui_Pause"; } }
    }
}
