using LANTAVAN.EventSystem;
using UserInterface.System;

/// <summary>
/// Shows how far the player has got in a collection event; ui names the event's own layout.
/// </summary>
public class CollectionEventPopup : Popup
{
	private readonly string _uiResource;

	public CollectionEventPopup(string ui, CollectionEventInfo info)
	{
		_uiResource = ui;
		Info = info;
	}

	public CollectionEventInfo Info { get; private set; }

	protected override string UiToLoad { get { return _uiResource; } }
}
