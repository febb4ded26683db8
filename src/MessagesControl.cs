using BraleTix.Net;
using System;
using System.Collections.Generic;
using LANTAVAN.EventSystem;
using LANTAVAN.Localization;
using LANTAVAN.Server.Core.LocalData;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controller class for Message Popup
/// 信息弹出框的控制类
/// </summary>
public class MessagesControl : AnimatedPopupControl
{
	#region Attributes

	[Header("Scroll Info")]
	[SerializeField] private UiScroller _scroller;
	[SerializeField] private Toggle _checkAllToggle;
	[SerializeField] private UiScrollTabs _scrollTabs;

	[Header("Resources")]
	[SerializeField] private MessagesSlide _messageSlideResource;
	[SerializeField] private EventMessageSlide _eventSlideResource;
	[SerializeField] private GameObject _eventIndicator;

	private bool _showingMessages;

	#endregion

	#region Methods

	/// <summary>
	/// Called by Scroll Tabs when a tab has been selected.
	/// 通过滚动栏被调用至一排被选中。
	/// </summary>
	/// <param name="tabIndex">Index of tab in list.</param>
	public void SelectTab(int tabIndex)
	{
		_scroller.ClearSlides();

		// Tab 0 is messages; every other index is treated as events.
		_showingMessages = tabIndex == 0;

		if (tabIndex == 0)
		{
			//message tab
			_checkAllToggle.gameObject.SetActive(true);
			// Messages start with select-all switched on.
			_checkAllToggle.isOn = true;
			FillMessageBox();
		}
		else
		{
			//events
			_checkAllToggle.gameObject.SetActive(false);
			FillEventBox();
		}
	}

	/// <summary>
	/// Prepare list.
	/// 制备清单
	/// </summary>
	public override void BeginPopup()
	{
		base.BeginPopup();

		// The messages tab is selected on every opening.
		_scrollTabs.SetTab(0, true);

        // The indicator is only ever switched on here, never off.
        if(EventMediator.GetCurrentEvents()!=null && EventMediator.GetCurrentEvents().Count>0)
        {
            _eventIndicator.SetActive(true);
        }
    }

    /// <summary>
    /// Remove all selected messages.
    /// 去除所有已选中的信息
    /// </summary>
    public void RemoveSelected()
    {
        // On the events tab the remove button just closes the popup.
        if (_showingMessages == false)
        {
			Close();

			return;
        }

		// Grab List of all Messages
		List<UiToggleSlide> selected = _scroller.ReturnSelectedSlides();

		// Prepare list of all types to send as well as their recipients
		Dictionary<string, List<string>> messages = new Dictionary<string, List<string>>();

		// Replies are grouped by message type, with sender ids as recipients, so each type is sent
		// once.
		for (int i = 0; i < selected.Count; i++)
		{
			// Grab MessagesSlide
			MessagesSlide slide = selected[i] as MessagesSlide;

			// Rows that are not message rows, or have no shell, are skipped and left in place.
			if (slide == null || slide.shell == null)
				continue;
		
			// Grab data for reply to this message
			MessageShell shell = slide.shell.MessageToSend();
			if (shell != null)
			{
				// Add To messages
				if (messages.ContainsKey(shell.Message.type))
				{
					messages[shell.Message.type].Add(slide.shell.GetSenderId());
				}
				else
				{
					messages.Add(shell.Message.type, new List<string> {slide.shell.GetSenderId()});
				}
			}

			// Handle Unlock popups, if any, prior to deleting
			slide.shell.Apply();
		
			// Delete from server
			slide.shell.Delete();
		
			// Delete visual representation
			slide.Remove();
		}


        if (messages.Count > 0)
        {
            SendMessagesRecursive(messages, new List<string>(messages.Keys));
        }
	}

    /// <summary>
    /// Send the stored messages.
    /// 发送储存的信息
    /// </summary>
    private void SendMessagesRecursive(Dictionary<string, List<string>> messages, List<string> keys)
	{
		// Keys are taken one at a time; each send starts only after the previous one succeeds.
		if (keys.Count == 0)
		{
			return;
		}

		string key = keys[0];
		keys.RemoveAt(0);

		MessageShell message = MessageTools.Encapsuate(new Message(key));

		List<string> recipients = messages[key];
		// More than one recipient uses a group send; exactly one uses a single send.
		if (recipients.Count > 1)
		{
			MessageMediator.SendGroupMessage(recipients.ToArray(), message, result =>
			{
				Debug.Log(string.Format("Message type {0} sent to {1} people: {2}", key, recipients.Count, result.Succeeded ? "succeeded" : result.error));

				// A failed send stops the chain, so later types are not sent.
				if (result.Succeeded)
				{
					SendMessagesRecursive(messages, keys);
				}
			});
		}
		else
		{
			MessageMediator.SendMessage(recipients[0], message, result =>
			{
				Debug.Log(string.Format("Message type {0} sent to {1} people: {2}", key, recipients.Count, result.Succeeded ? "succeeded" : result.error));

				if (result.Succeeded)
				{
					SendMessagesRecursive(messages, keys);
				}
			});
		}
	}

	/// <summary>
	/// Retrieve and spawn slides for all current netmessages.
	/// 使用所有当前的网信息检索和衍生滑块部件
	/// </summary>
	private void FillMessageBox()
	{
		MessageMediator.RetrieveMessages((result, shells) =>
		{
            // The popup may be destroyed before the reply arrives, and then nothing is spawned.
            if(this==null)
            {
                return;
            }

            if (!result.Succeeded || _scroller == null || shells == null || !_showingMessages)
			{
				return;
			}

			for (int i = 0; i < shells.Count; i++)
			{
				MessagesSlide slide = _scroller.SpawnSlide<MessagesSlide>(_messageSlideResource);
				slide.SetInfo(shells[i]);
			}

			// The read count is set to the number of messages retrieved.
			MessageMediator.ReadMessageAmount = shells.Count;
		});
	}

    /// <summary>
    /// Retrieve and spawn slides for all current events.
    /// 使用所有当前的网事件检索和衍生滑块部件
    /// </summary>
    private void FillEventBox()
    {
		AnalyticsMediator.FireEvent("General:Buttons:OpenedEventsTab");

        List<EventInfo> events = EventMediator.GetCurrentEvents();
        if(events == null || events.Count == 0)
        {
            return;
        }

        for (int i = 0; i < events.Count; ++i)
        {
            string name = events[i].GetName();
            // The icon is loaded by the event name plus "_Event_Icon" and must carry a
            // SpriteRenderer.
            Sprite icon = LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>(name + "_Event_Icon").GetComponent<SpriteRenderer>().sprite;

            EventMessageSlide slide = _scroller.SpawnSlide<EventMessageSlide>(_eventSlideResource);
            // Title and body keys are built from the event name, e.g. "event" + name + "MsgTitle".
            slide.SetInfo(
                LocalizationMediator.Localize("event" + name + "MsgTitle"),
                LocalizationMediator.Localize("event" + name + "MsgDesc"),
                icon,
                events[i]
            );
        }
    }

    public override void Close()
    {
		MessagesPopup popup = GetPopup<MessagesPopup>();

		// Without popup data the close is skipped entirely, callback included.
		if (popup == null)
		{
			return;
		}

		// The callback runs before the base close.
		if (popup.callback != null)
		{
			popup.callback();
		}

		base.Close();
    }

    #endregion
}
