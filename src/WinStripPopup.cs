/*
 * Holds the flags for the strip shown at level start, on a win or on a loss, loaded from
 * ui_WinStrip, and reports how long the strip stays up.
 */
using UserInterface.System;

public class WinStripPopup : Popup
{
    private const float _DEFAULT_WAIT_TIME = 2.2f;
    private const float _BUFFER_WAIT_TIME = 1.2f;

    public WinStripPopup(bool isGameStart, bool isQuest, bool isLose = false, bool fromQuit = false, bool fromBurner = false)
    {
        IsGameStart = isGameStart;
        IsQuest = isQuest;
        IsLose = isLose;
        IsFromQuit = fromQuit;
        IsFromBurner = fromBurner;
    }

    protected override string UiToLoad { get { return "ui_WinStrip"; } }
    public bool IsGameStart { get; private set; }
    public bool IsQuest { get; private set; }
    public bool IsLose { get; private set; }
    public bool IsFromQuit { get; private set; }
    public bool IsFromBurner { get; private set; }

    public float GetWaitTime()
    {
        WinStripControl control = GetControl<WinStripControl>();
        // Before the control exists this gives 2.2 + 1.2 = 3.4 s; otherwise it is the control's
        // wait plus 1.2, for example 4 + 1.2 = 5.2 s for a regular exit.
        return control == null ? (_DEFAULT_WAIT_TIME + _BUFFER_WAIT_TIME) : control.GetWaitTime() + _BUFFER_WAIT_TIME;
    }    
}
