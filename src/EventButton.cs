/*
 * Shows the current landing-screen event from the event mediator as an icon button with a live
 * countdown. Start asks the mediator for that event, and the button hides itself when there is
 * none. Each frame updates the timer text. Once the time runs out or the event is no longer
 * active, it asks the mediator again, which may swap the icon or hide the button.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LANTAVAN.EventSystem;

public class EventButton : MonoBehaviour
{
	[SerializeField] private Text      _timerText;
    [SerializeField] private Image     _iconImage;
    [SerializeField] private EventInfo info;

	// Use this for initialization
	void Start ()
	{
        SetButton();
	}

    private void SetButton()
    {
        info = EventMediator.GetLandingButtonEvent();

        if (info == null)
        {
            gameObject.SetActive(false);
            return;
        }

        _iconImage.sprite = info.GetLandingIcon().GetComponent<SpriteRenderer>().sprite;
        _iconImage.SetNativeSize();
    }

	void Update()
	{
	    if (info == null) return;

	    TimeSpan span = info.GetTimeRemaining();
        SetText(span);

	    // A negative remaining time or an inactive event triggers a new lookup; if SetButton then
	    // deactivates the object, Unity stops calling Update.
	    if (span < new TimeSpan(0) || !EventMediator.IsEventActive(info.GetEventId()))
	    {
	        SetButton();
	    }
	}

    public void OnTap()
    {
        if(info == null) return;

        EventMediator.ViewEventProgress(info.GetEventId());
    }

    private void SetText(TimeSpan _remainingTime)
	{
		_timerText.text = EventMediator.GetFormattedTimeString(_remainingTime);
	}
}
