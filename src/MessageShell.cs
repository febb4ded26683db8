using System;
using LANTAVAN.Server.Core.LocalData;
using UnityEngine;

/// <summary>
/// Wraps one inbox message with the texts shown when it is sent and when it is received, the
/// effect of accepting it, and an optional reply.
/// </summary>
public abstract class MessageShell
{
    public Message Message { get; private set; }

    /// <summary>
    /// Set by MessageMediator, so a shell can remove its own message from the cache.
    /// </summary>
    public Action toDelete;

    public MessageShell(Message message)
    {
        Message = message;
    }

    /// <summary>
    /// Title and body of the request the sender sends through the social network.
    /// </summary>
    public abstract string GetDisplayTitle();

    public abstract string GetDisplayBody();

    /// <summary>
    /// Icon, title, body and button text of the inbox row on the receiving side.
    /// </summary>
    public abstract Sprite GetReceptionIcon();

    public abstract string GetReceptionTitle();

    public abstract string GetReceptionBody();

    public abstract string GetReceptionButton();

    public virtual string GetSenderId()
    {
        return Message.senderId;
    }

    /// <summary>
    /// What accepting the message grants; nothing by default.
    /// </summary>
    public virtual void Apply()
    {
    }

    /// <summary>
    /// The reply sent back to the sender when the message is accepted; null sends none.
    /// </summary>
    public virtual MessageShell MessageToSend()
    {
        return null;
    }

    public void Delete()
    {
        if (toDelete != null)
        {
            toDelete();
        }
    }

    /// <summary>
    /// The text before the first space, so "Ann Lee" becomes "Ann"; null gives an empty string.
    /// </summary>
    protected string FirstName(string fullName)
    {
        if (string.IsNullOrEmpty(fullName))
        {
            return string.Empty;
        }
        return fullName.Split(' ')[0];
    }
}
