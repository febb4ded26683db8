/*
 * Carries the flag that tells OptionsControl whether to show the home button; it defaults to
 * false, so the spacer shows instead.
 */
using UserInterface.System;

namespace UserInterface.Popups
{
    /// <summary>
    /// Options popup.
    /// </summary>
    public class OptionsPopup : Popup
    {
    	public OptionsPopup(bool onLanding = false)
    	{
    		showLanding = onLanding;
    	}

    	protected override string UiToLoad { get { return "Ui_Options"; } }

    	public bool showLanding { get; private set; }
    }
}
