using UserInterface.System;

/// <summary>
/// UI to be shown when a major update is needed. 
/// </summary>
public class MajorUpdatePopup : Popup
{
	#region Attributes

	private readonly string _uiResource;

	#endregion

	/// <summary>
	/// The resource name passed in becomes the UI that this popup loads.
	/// </summary>
	public MajorUpdatePopup(string resource)
	{
		_uiResource = resource;
	}

	#region Properties

	protected override string UiToLoad { get { return _uiResource; } }

	#endregion
}
