/*
 * A friend's gift of a life shown as a message: each text comes from a localization key, and the
 * reception body fills in the sender's first name looked up among friends.
 */
using LANTAVAN.Localization;
using LANTAVAN.Server.Core.LocalData;
using SocialModule;

/// <summary>
/// Shell for a life sent by a friend; accepting it adds one life.
/// </summary>
public class LifeMessageShell : MessageShell
{
    /// <summary>
    /// Builds a new "Life" message for sending, as LifeRequestMessageShell.MessageToSend does.
    /// </summary>
    public LifeMessageShell()
        : base(new Message("Life"))
    {
    }

    public LifeMessageShell(Message message)
        : base(message)
    {
    }

    public override string GetDisplayTitle()
    {
        return LocalizationMediator.Localize("msgLifeDisplayTitle");
    }

    public override string GetDisplayBody()
    {
        // The current user's name on the primary network fills the display body.
        return string.Format(LocalizationMediator.Localize("msgLifeDisplayBody"), SocialMediator.PrimaryNetwork.User.Name);
    }

    public override UnityEngine.Sprite GetReceptionIcon()
    {
        return UnityEngine.Resources.Load<UnityEngine.Sprite>("MsgIconLife");
    }

    public override string GetReceptionTitle()
    {
        return LocalizationMediator.Localize("msgLifeReceiveTitle");
    }

    public override string GetReceptionBody()
    {
        SocialPlayer friend = FriendMediator.GetFriend(Message.senderId);
        // A sender not found among friends gives an empty name to FirstName.
        string name = friend == null ? string.Empty : friend.User.Name;

        return string.Format(LocalizationMediator.Localize("msgLifeReceiveBody"), FirstName(name));
    }

    public override string GetReceptionButton()
    {
        return LocalizationMediator.Localize("msgLifeReceiveButton");
    }

    public override void Apply()
    {
        // Without a LifeTracker instance nothing is added.
        if (LifeTracker.Instance != null)
        {
            LifeTracker.Instance.AddLife(1);
        }
    }
}
