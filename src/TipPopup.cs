/*
 * Names the tip's UI by index and carries the close trigger, removal callback and game-lock flags
 * that TipControl reads in BeginPopup.
 */
using System;
using UserInterface.System;

/// <summary>
/// Represents a message that passively notifies the player.
/// </summary>
public class TipPopup : Popup
{
    readonly int _tipIndex;
    
    /// <summary>
    /// This form leaves both lock flags at false.
    /// </summary>
    public TipPopup(int tipIndex, CloseTrigger closeTrigger, Action onRemove = null)
    {
        _tipIndex = tipIndex;
        Trigger = closeTrigger;
        OnRemove = onRemove;
    }

	public TipPopup(int tipIndex, CloseTrigger closeTrigger, bool lockGameOnEntry, bool lockGameOnExit, Action onRemove = null)
	{
		_tipIndex = tipIndex;
		Trigger = closeTrigger;
		OnRemove = onRemove;
		LockGameOnEntry = lockGameOnEntry;
		LockGameOnExit = lockGameOnExit;
	}
	
	public CloseTrigger Trigger { get; private set; }

    public Action OnRemove { get; private set; }

	public bool LockGameOnExit { get; private set; }

	public bool LockGameOnEntry { get; private set; }

    protected override string UiToLoad
    {
        // Index 3 loads "Ui_Tip3".
        get { return "Ui_Tip" + _tipIndex; }
    }
}
