/*
 * Shows a collection event's progress: on opening it takes the event info from its
 * CollectionEventPopup, Refresh fills the counter, bar and countdown, and Update repeats Refresh
 * about once a second.
 */
using LANTAVAN.EventSystem;
using LANTAVAN.Server;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Progress of a collection event: pieces collected against the next target, and the time left.
/// </summary>
public class CollectionEventControl : AnimatedPopupControl
{
	[SerializeField] private Text _progressText;
	[SerializeField] private Slider _progressBar;
	[SerializeField] private Text _timeText;

	private CollectionEventInfo _info;
	private float _ticker;

	public override void BeginPopup()
	{
		base.BeginPopup();

		CollectionEventPopup popup = GetPopup<CollectionEventPopup>();
		// Without a popup, _info stays null and every Refresh returns at once.
		_info = popup == null ? null : popup.Info;
		Refresh();
	}

	private void Refresh()
	{
		if (_info == null)
		{
			return;
		}

		int[] targets = _info.collectionEventData.collectionTargets;
		int progress = _info.GetEventProgressInt();
		int target = 0;
		if (targets != null && targets.Length > 0)
		{
			// The reward index is clamped to the last target, so with targets {10, 25, 50} and
			// index 5 the target stays 50.
			target = targets[Mathf.Min(EventAssistant.GetRewardIndex(_info.GetEventId()), targets.Length - 1)];
		}

		if (_progressText != null)
		{
			// Progress is capped at the target, so 60 of 50 reads "50/50".
			_progressText.text = string.Format("{0}/{1}", Mathf.Min(progress, target), target);
		}
		if (_progressBar != null)
		{
			// With no targets the target is 0, and the bar shows full.
			_progressBar.value = target > 0 ? Mathf.Clamp01((float)progress / target) : 1f;
		}
		if (_timeText != null)
		{
			_timeText.text = EventMediator.GetFormattedTimeString(_info.GetTimeRemaining());
		}
	}

	private void Update()
	{
		_ticker += Time.deltaTime;
		if (_ticker < 1f)
		{
			return;
		}
		_ticker = 0f;
		Refresh();
	}

	public void TapClose()
	{
		Close();
	}
}
