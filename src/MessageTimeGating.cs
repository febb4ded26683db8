/*
 * Limits how often a message of a given type can be sent to a given recipient. It keeps the time
 * of the last send for each recipient and type, both in memory and in a file, and allows another
 * send once more than 24 hours of server time have passed.
 */
using System;
using System.Collections.Generic;
using BraleTix.Net;
using LANTAVAN.Utilities;

public static class MessageTimeGating
{
    private const string FileName = "MessageGates";
    /// <summary>
    /// Maps each recipient id to message types, and each type to the server time of the last
    /// successful send; the map is loaded from disk on first access.
    /// </summary>
    private static Dictionary<string, Dictionary<string, DateTime>> _messageGates = null;
    /// <summary>
    /// This list is empty, so every message type is gated.
    /// </summary>
    private static List<string> unrestrictedList = new List<string>() { };
    public static Dictionary<string, Dictionary<string, DateTime>> MessageGates
    {
        get
        {
            if (_messageGates == null)
            {
                if (FileIO.FileExists(FileName, string.Empty))
                {
                    byte[] file = FileIO.ReadFromDisk<byte[]>(FileName, string.Empty);
                    _messageGates = FileIO.Deserialize<Dictionary<string, Dictionary<string, DateTime>>>(file);
                }
                else
                {
                    _messageGates = new Dictionary<string, Dictionary<string, DateTime>>();
                }
            }
            return _messageGates;
        }
    }

    public static bool CanSendMessage(string id, string messageType)
    {
        if (unrestrictedList.Contains(messageType))
        {
            return true;
        }

        if (!MessageGates.ContainsKey(id))
        {
            return true;
        }
        if (!MessageGates[id].ContainsKey(messageType))
        {
            return true;
        }

        DateTime lastBirthday = MessageGates[id][messageType];

        // Exactly 24 hours after the last send the check still returns false; one tick later it
        // returns true.
        if (NetManager.Instance.ServerTimeUTC - lastBirthday > new TimeSpan(24, 0, 0))
        {
            return true;
        }
        return false;
    }

    public static void UpdateMessageGating(string id, string messageType)
    {
        if (!MessageGates.ContainsKey(id))
        {
            MessageGates.Add(id, new Dictionary<string, DateTime>());
        }
        if (!MessageGates[id].ContainsKey(messageType))
        {
            MessageGates[id].Add(messageType, NetManager.Instance.ServerTimeUTC);
        }
        else
        {
            MessageGates[id][messageType] = NetManager.Instance.ServerTimeUTC;
        }
        RequestSave();
    }

    private static bool _requestedSave = false;
    /// <summary>
    /// Writes at most once per frame, since all the recipients of a group message are updated in
    /// the same frame.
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
            FileIO.WriteToDisk(FileIO.SerializeToBytes(_messageGates), FileName, string.Empty);
        });
    }

    public static void ClearMessageGating()
    {
        // Resets the gates and writes them to disk at once instead of through the deferred save.
        _messageGates = new Dictionary<string, Dictionary<string, DateTime>>();
        FileIO.WriteToDisk(FileIO.SerializeToBytes(_messageGates), FileName, string.Empty);
    }
}
