using UserInterface.System;

/// <summary>
/// The diamond store: the store screen whose GlobalStoreControl sells the diamond packs.
/// </summary>
public class DiamondStorePopup : Popup
{
	protected override string UiToLoad { get { return "UI_GlobalStore"; } }
}
