using UserInterface.System;

/// <summary>
/// Reward popup of a collection event; ui names the event's own layout and rewardIndex the
/// target reached.
/// </summary>
public class EventRewardPopup : Popup
{
	private readonly string _uiResource;

	public EventRewardPopup(string ui, int rewardIndex)
	{
		_uiResource = ui;
		RewardIndex = rewardIndex;
	}

	public int RewardIndex { get; private set; }

	protected override string UiToLoad { get { return _uiResource; } }
}
