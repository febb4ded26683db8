/*
 * Keeps the player's inbox as a list of messages, cached in memory and in a file for each network,
 * and wraps those messages in shells for display. New messages come from the primary server and,
 * until one such query succeeds, from the hosted server, and both are appended to the list. A
 * refresh monitor limits how often retrieval runs, and callers that arrive while a fetch is in
 * flight are queued and answered together when it ends. Removing a message through its shell
 * adjusts the read count and schedules a save. Sending first goes through the social network's
 * request dialog and only then reaches the server.
 */
using System.Collections.Generic;
using BraleTix.Net;
using SocialModule;
using LANTAVAN.Server;
using LANTAVAN.Server.Core.LocalData;
using LANTAVAN.Utilities;
using UnityEngine;

public static class MessageMediator
{
    private static List<Message> _messages;
    /// <summary>
    /// Reading this loads the list from disk on first use and again after Clear, so the list is
    /// never null when read.
    /// </summary>
    private static List<Message> _Messages
    {
        get
        {
            if (_messages == null)
            {
                LoadMessages();
            }
            return _messages;
        }
        set
        {
            _messages = value;
        }
    }

    private static RefreshMonitor _messageRefresh = new RefreshMonitor(new System.TimeSpan(0, 0, ConfigAssistant.MessagePollRate));

    /// <summary>
    /// The name includes the primary network's name, so each network keeps its own inbox file; the
    /// name is worked out again at every load and save.
    /// </summary>
    private static string FILE_NAME
    {
        get
        {
            return SocialMediator.PrimaryNetwork.NetworkName + "Messages.txt";
        }
    }

    /// <summary>
    /// Counts the messages that were already in the file at load time; messages appended by later
    /// fetches count as unread.
    /// </summary>
    public static int ReadMessageAmount = 0;

    public static int UnreadMessages
    {
        get
        {
            return _Messages.Count - ReadMessageAmount;
        }
    }

    public static void RetrieveMessages(System.Action<Result, List<MessageShell>> callback)
    {
        // A fetch is already running, so this callback is only queued, and HandleMessageCallback
        // answers it when the fetch ends.
        if (_callbacksInProgress.Count > 0)
        {
            _callbacksInProgress.Add(callback);
            return;
        }

        UnityEngine.Debug.Log("RetrieveMessages - Needs Update? " + _messageRefresh.NeedsUpdate());

        if (_messageRefresh.NeedsUpdate())
        {
            _callbacksInProgress.Add(callback);

            // Fetched messages are appended, and the monitor is marked refreshed, only on success,
            // so a failed fetch is retried on the next call.
            SocialMediator.PrimaryServer.RetrieveMessages((Result result, List<Message> messages) =>
            {
                UnityEngine.Debug.Log("RetrieveMessages - Messages Retrieved");
                if (result.Succeeded && messages != null)
                {
                    for (int i = 0; i < messages.Count; i++)
                    {
                        _Messages.Add(messages[i]);
                    }

                    SaveMessages();
                    _messageRefresh.SetRefreshed();
                }

                // The hosted server is queried only while the user is authenticated but not logged
                // in to FenreNix, and only until one such query has succeeded.
                if (!performedServerCheck && UserAssistant.IsUserAuthenticated() && !SocialMediator.LoggedInToFenreNix())
                {
                    SocialMediator.HostedServer.RetrieveMessages((Result hResult, List<Message> hMessages) =>
                    {
                        if (hResult.Succeeded && hMessages != null)
                        {
                            for (int i = 0; i < hMessages.Count; i++)
                            {
                                _Messages.Add(hMessages[i]);
                            }

                            SaveMessages();

                            performedServerCheck = true;
                        }

                        // Queued callbacks receive the primary server's result, not the hosted
                        // server's result.
                        HandleMessageCallback(result);
                    });
                }
				else
				{
					HandleMessageCallback(result);
				}
            });
        }
        else if (callback != null)
        {
            // Within the refresh interval the cached messages are returned without contacting any
            // server.
            callback(new Result(), EncapsulatedMessages());
        }
    }

    private static void HandleMessageCallback(Result result)
    {
        List<MessageShell> messageShellList = EncapsulatedMessages();

        // Every queued callback gets the same shell list, and null entries are skipped. A callback
        // that calls RetrieveMessages during this loop is added to the same list and answered in
        // the same pass, because the loop reads Count again on each step.
        for (int i = 0; i < _callbacksInProgress.Count; i++)
        {
            if (_callbacksInProgress[i] != null)
            {
                _callbacksInProgress[i](result, messageShellList);
            }
        }

        // The queue is replaced only after all callbacks have run, which lets the next
        // RetrieveMessages call start a new fetch.
        _callbacksInProgress = new List<System.Action<Result, List<MessageShell>>>();
    }

    private static List<MessageShell> EncapsulatedMessages()
    {
        List<MessageShell> shellList = new List<MessageShell>();

        for (int i = 0; i < _Messages.Count; i++)
        {
            MessageShell messageShell = MessageTools.Encapsuate(_Messages[i]);
            // Each shell's toDelete captures that shell, so calling it removes exactly that
            // message from the cache.
            messageShell.toDelete = () =>
            {
                RemoveMessage(messageShell);
            };

            shellList.Add(messageShell);
        }

        return shellList;
    }

    private static List<System.Action<Result, List<MessageShell>>> _callbacksInProgress = new List<System.Action<Result, List<MessageShell>>>();

    /// <summary>
    /// Forces the next retrieval to go to the server, and makes the next access reload from disk,
    /// using the file of whichever network is primary at that time.
    /// </summary>
    public static void Clear()
    {
        _messageRefresh.SetExpired();
        _messages = null;
    }

    private static void RemoveMessage(MessageShell shell)
    {
        if (!_Messages.Contains(shell.Message))
        {
            Debug.LogError(string.Format("trying to remove a message of type {0} when the list of cached messages does not contain it", shell.Message.type));
            return;
        }
        // The index is taken before the removal because the read count is adjusted from it.
        int index = _Messages.IndexOf(shell.Message);
        _Messages.RemoveAt(index);
        // Only messages loaded from disk count as read, and they sit before any appended ones.
        if (index < ReadMessageAmount)
        {
            ReadMessageAmount--;
        }
        RequestSave();
    }

    private static bool _requestedSave = false;
    /// <summary>
    /// Saves at most once per frame: several removals in one frame set the flag only once and share
    /// a single write on the next frame.
    /// </summary>
    private static void RequestSave()
    {
        if (_requestedSave)
        {
            return;
        }
        _requestedSave = true;
        Coroutiner.WaitFrameThenAction(() =>
        {
            _requestedSave = false;
            SaveMessages();
        });
    }

    private static bool performedServerCheck = false;
    private static void SaveMessages()
    {
        // Serializes the whole list and overwrites the current network's inbox file.
        LANTAVAN.Utilities.FileIO.WriteToDisk(LANTAVAN.Utilities.FileIO.SerializeToBytes(_Messages), FILE_NAME, string.Empty);
    }

    private static void LoadMessages()
    {
        if (LANTAVAN.Utilities.FileIO.FileExists(FILE_NAME, string.Empty))
        {
            // The read count is set to the number loaded, so every message on disk starts out as
            // read.
            _Messages = LANTAVAN.Utilities.FileIO.Deserialize<List<Message>>(LANTAVAN.Utilities.FileIO.ReadFromDisk<byte[]>(FILE_NAME, string.Empty));
            ReadMessageAmount = _Messages.Count;
        }
        else
        {
            _Messages = new List<Message>();
            ReadMessageAmount = 0;
        }
    }

    /// <summary>
    /// The sender id is stamped onto the message before the request is made. The server send
    /// happens only if the network reports the request as both succeeded and sent, and gating is
    /// updated only if the server send also succeeds. The callback gets the server result, or the
    /// network result when the request failed or was cancelled.
    /// </summary>
    public static void SendMessage(string recipientId, MessageShell shell, System.Action<Result> callback = null)
    {
        shell.Message.senderId = SocialMediator.PrimaryNetwork.UserId;

        SocialMediator.PrimaryNetwork.SendRequest(recipientId, shell.GetDisplayBody(), shell.GetDisplayTitle(), (result, sent) =>
        {
            if (result.Succeeded && sent)
            {
                SendMessagesOnServer(new List<string>{ recipientId}, shell.Message, (serverResult) =>
                {
                    if (serverResult.Succeeded)
                    {
                        MessageTimeGating.UpdateMessageGating(recipientId, shell.Message.type);
                        AnalyticsMediator.FireSocialRequest(shell.Message.type, string.Empty);
                        AnalyticsMediator.FireEvent("Social:Message:Succedded-", shell.Message.type);
                    }
                    else
                    {
                        AnalyticsMediator.FireEvent("Social:Message:ServerFailed-", shell.Message.type);
                    }

                    if (callback != null)
                    {
                        callback(serverResult);
                    }
                });
            }
            else
            {
                AnalyticsMediator.FireEvent("Social:Message:Cancelled-", shell.Message.type);

                if (callback != null)
                {
                    callback(result);
                }
            }
        });
    }

    public static void SendGroupMessage(string[] recipients, MessageShell shell, System.Action<Result> callback = null)
    {
        shell.Message.senderId = SocialMediator.PrimaryNetwork.UserId;

        SocialMediator.PrimaryNetwork.SendGroupRequest(recipients, shell.GetDisplayBody(), shell.GetDisplayTitle(), (result, sent) =>
        {
            if (result.Succeeded && sent)
            {
                // After a single server call, the gate of every recipient is updated, and one
                // success event is fired for the whole group.
                List<string> recipList = new List<string>(recipients);
                SendMessagesOnServer(recipList, shell.Message, (serverResult) =>
                {
                    if (serverResult.Succeeded)
                    {
                        for (int i = 0; i < recipList.Count; i++)
                        {
                            MessageTimeGating.UpdateMessageGating(recipList[i], shell.Message.type);
                        }

                        AnalyticsMediator.FireSocialRequest(shell.Message.type, string.Empty);
                        AnalyticsMediator.FireEvent("Social:Message:Succedded-", shell.Message.type);
                    }
                    else
                    {
                        AnalyticsMediator.FireEvent("Social:Message:ServerFailed-", shell.Message.type);
                    }

                    if (callback != null)
                    {
                        callback(serverResult);
                    }
                });
            }
            else
            {
                AnalyticsMediator.FireEvent("Social:Message:Cancelled-", shell.Message.type);

                if (callback != null)
                {
                    callback(result);
                }
            }
        });
    }

    /// <summary>
    /// Single sends and group sends both go through whichever server is currently primary.
    /// </summary>
    private static void SendMessagesOnServer(List<string> recipients, Message message, System.Action<Result> callback)
    {
        SocialMediator.PrimaryServer.SendMessage(recipients, message, callback);
    }
}
