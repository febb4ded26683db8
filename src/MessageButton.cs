/*
 * Shows a badge on the messages button once messages have been retrieved: the unread count if
 * there is any, otherwise "!" when a flag kept in PlayerPrefs marks unseen events, otherwise no
 * badge. Opening the messages popup clears that flag and hands SetIndicator to the popup as a
 * callback.
 */
using UnityEngine;
using Mediators;
using UnityEngine.UI;
using UserInterface.System;

public class MessageButton : MonoBehaviour 
{
	/// <summary>
	/// -1 means not yet read from PlayerPrefs; the setter only ever stores 0 or 1.
	/// </summary>
	private static int _unseenEvents = -1;
	public static bool UnseenEvents
	{
		get
		{
			// If the key is missing, the default -1 comes back, so the value reads as false and
			// PlayerPrefs is checked again on the next get.
			if (_unseenEvents < 0)
			{
				_unseenEvents = PlayerPrefs.GetInt("UnseenEvents", _unseenEvents);
			}
			return _unseenEvents == 1;
		}
		set
		{
			_unseenEvents = value ? 1 : 0;
			PlayerPrefs.SetInt("UnseenEvents", _unseenEvents);
		}
	}

	public GameObject counter;
	public Text counterText;

	public void Start()
	{
		MessageMediator.RetrieveMessages((result, shells) =>
		{
			// Unity's this == null catches a component destroyed before the retrieval callback
			// arrives.
			if (this == null || !result.Succeeded || counter == null || shells == null) return;
			SetIndicator();
		});
	}

	private void SetIndicator()
	{
		if (this == null || counter == null)
		{
			return;
		}
		if (MessageMediator.UnreadMessages > 0)
		{
			counter.SetActive(true);
			counterText.text = MessageMediator.UnreadMessages.ToString();
		}
		else if (UnseenEvents)
		{
			counter.SetActive(true);
			counterText.text = "!";
		}
		else
		{
			counter.SetActive(false);
		}
	}

	public void OpenMessage()
	{
		PopupMachine.Spawn(new MessagesPopup(SetIndicator), true);
		AnalyticsMediator.FireEvent("General:Buttons:OpenedMessages");
		UnseenEvents = false;
	}
}
