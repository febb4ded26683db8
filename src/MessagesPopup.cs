/*
 * Messages popup carrying an optional callback, which MessagesControl.Close invokes when it is not
 * null.
 */
using System;
using UserInterface.System;

public class MessagesPopup : Popup
{
    public readonly Action callback;

	public MessagesPopup(Action callback)
	{
        this.callback = callback;
	}

	protected override string UiToLoad { get { return "Ui_Messages"; } }
}
