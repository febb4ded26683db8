/*
 * A friend's request for a life shown as a message: texts come from localization keys, the
 * reception body fills in the sender's first name, and the message sent in reply is a new life.
 */
using LANTAVAN.Localization;
using LANTAVAN.Server.Core.LocalData;
using SocialModule;

/// <summary>
/// Shell for a friend asking for a life; accepting it grants nothing here and sends a life back.
/// </summary>
public class LifeRequestMessageShell : MessageShell
{
    /// <summary>
    /// Builds a new "LifeRequest" message for sending.
    /// </summary>
    public LifeRequestMessageShell()
        : base(new Message("LifeRequest"))
    {
    }

    public LifeRequestMessageShell(Message message)
        : base(message)
    {
    }

    public override string GetDisplayTitle()
    {
        return LocalizationMediator.Localize("msgLifeRequestDisplayTitle");
    }

    public override string GetDisplayBody()
    {
        // The current user's name on the primary network fills the display body.
        return string.Format(LocalizationMediator.Localize("msgLifeRequestDisplayBody"), SocialMediator.PrimaryNetwork.User.Name);
    }

    public override UnityEngine.Sprite GetReceptionIcon()
    {
        return UnityEngine.Resources.Load<UnityEngine.Sprite>("MsgIconLife");
    }

    public override string GetReceptionTitle()
    {
        return LocalizationMediator.Localize("msgLifeRequestReceiveTitle");
    }

    public override string GetReceptionBody()
    {
        SocialPlayer friend = FriendMediator.GetFriend(Message.senderId);
        // A sender not found among friends gives an empty name to FirstName.
        string name = friend == null ? string.Empty : friend.User.Name;

        return string.Format(LocalizationMediator.Localize("msgLifeRequestReceiveBody"), FirstName(name));
    }

    public override string GetReceptionButton()
    {
        return LocalizationMediator.Localize("msgLifeRequestReceiveButton");
    }

    public override MessageShell MessageToSend()
    {
        // The reply is a fresh "Life" message built by LifeMessageShell's parameterless
        // constructor.
        return new LifeMessageShell();
    }
}
