/*
 * Defines four message shell types, each wrapping a Message with a fixed type name and supplying
 * its localized texts, its icon and its reward effect. The Display methods build the text for the
 * sender's request dialog, and the Reception methods build what the receiver sees, finding the
 * sender's first name through the friend list. Support messages treat the payload as a product id,
 * while System and CDKey messages parse it as an integer item id.
 */
using LANTAVAN.Localization;
using LANTAVAN.Server.Core.LocalData;
using SocialModule;

public class MovesMessageShell : MessageShell
{
    /// <summary>
    /// The parameterless constructor creates a new outgoing message of type Moves; the other
    /// constructor wraps a message that was received.
    /// </summary>
    public MovesMessageShell()
        : base(new Message("Moves"))
    {
    }

    public MovesMessageShell(Message message)
        : base(message)
    {
    }

    public override string GetDisplayTitle()
    {
        return LocalizationMediator.Localize("msgMovesDisplayTitle");
    }

    public override string GetDisplayBody()
    {
        // The current user's name fills the placeholder in the request body.
        return string.Format(LocalizationMediator.Localize("msgMovesDisplayBody"), SocialMediator.PrimaryNetwork.User.Name);
    }

    public override UnityEngine.Sprite GetReceptionIcon()
    {
        return UnityEngine.Resources.Load<UnityEngine.Sprite>("MsgIconMoves");
    }

    public override string GetReceptionTitle()
    {
        return LocalizationMediator.Localize("msgMovesReceiveTitle");
    }

    public override string GetReceptionBody()
    {
        SocialPlayer friend = FriendMediator.GetFriend(Message.senderId)
            ;
        // A sender who is not in the friend list yields an empty name rather than an error.
        string name = friend == null ? string.Empty : friend.User.Name;

        name = FirstName(name);

        return string.Format(LocalizationMediator.Localize("msgMovesReceiveBody"), name);
    }

    public override string GetReceptionButton()
    {
        return LocalizationMediator.Localize("msgMovesReceiveButton");
    }

    public override void Apply()
    {
        // Only sets a flag on MatchMediator; no moves are added here.
        MatchMediator.MoreMovesFromMSG = true;
    }
}

public class SupportMessageShell : MessageShell
{
    public SupportMessageShell()
        : base(new Message("Support"))
    {
    }

    public SupportMessageShell(Message message)
        : base(message)
    {
    }

    public override string GetDisplayTitle()
    {
        return string.Empty;
    }

    public override string GetDisplayBody()
    {
        return string.Empty;
    }

    public override UnityEngine.Sprite GetReceptionIcon()
    {
        return UnityEngine.Resources.Load<UnityEngine.Sprite>("MsgIconSupport");
    }

    public override string GetReceptionTitle()
    {
        return LocalizationMediator.Localize("msgSupportReceiveTitle");
    }

    public override string GetReceptionBody()
    {
        // The payload is looked up as a product id; if no product matches, the error text with the
        // raw payload is shown instead.
        Purchasing.Product product = Purchasing.ProductList.GetProduct(Message.payload);
        if (product != null)
        {
            return string.Format(LocalizationMediator.Localize("msgSupportReceiveBody"), product.GetDisplayName());
        }
        return string.Format(LocalizationMediator.Localize("msgSupportError"), Message.payload);
    }

    public override string GetReceptionButton()
    {
        return LocalizationMediator.Localize("msgSupportReceiveButton");
    }

    public override void Apply()
    {
        // A payload that matches no product is ignored without any message.
        Purchasing.Product product = Purchasing.ProductList.GetProduct(Message.payload);
        if (product != null)
        {
            product.Apply();
        }
    }
}

public class SystemMessageShell : MessageShell
{
    public SystemMessageShell()
        : base(new Message("System"))
    {
    }

    public SystemMessageShell(Message message)
        : base(message)
    {
    }

    public override string GetDisplayTitle()
    {
        return LocalizationMediator.Localize("msgSystemReceiveTitle");
    }

    public override string GetDisplayBody()
    {
        return string.Format(LocalizationMediator.Localize("msgSystemReceiveBody"), SocialMediator.PrimaryNetwork.User.Name);
    }

    public override UnityEngine.Sprite GetReceptionIcon()
    {
        return UnityEngine.Resources.Load<UnityEngine.Sprite>("MsgIconMoves");
    }

    public override string GetReceptionTitle()
    {
        // The payload must be an integer string, or int.Parse throws a FormatException; the
        // formatted argument is the item name followed by x and the value of GetSenderId.
        return string.Format(LocalizationMediator.Localize("msgMovesReceiveTitle"), LANTAVAN.Server.Constants.ItemName(
            int.Parse(Message.payload))
            + "x" + GetSenderId());
    }

    public override string GetReceptionBody()
    {
        SocialPlayer friend = FriendMediator.GetFriend(Message.senderId)
            ;
        string name = friend == null ? string.Empty : friend.User.Name; ;

        name = FirstName(name);

        return string.Format(LocalizationMediator.Localize("msgMovesReceiveBody"), name);
    }

    public override string GetReceptionButton()
    {
        return LocalizationMediator.Localize("msgMovesReceiveButton");
    }

    /// <summary>
    /// Sets the same moves flag as the Moves shell does.
    /// </summary>
    public override void Apply()
    {
        MatchMediator.MoreMovesFromMSG = true;
    }
}

public class CDKeyMessageShell : MessageShell
{
    public CDKeyMessageShell()
        : base(new Message("CDKey"))
    {
    }

    public CDKeyMessageShell(Message message)
        : base(message)
    {
    }

    public override string GetDisplayTitle()
    {
        return LocalizationMediator.Localize("msgCDkeyReceiveTitle");
    }

    public override string GetDisplayBody()
    {
        // As in the System title, the payload must parse as an integer item id, and the argument
        // is the item name followed by x and the sender id.
        return string.Format(LocalizationMediator.Localize("msgCDkeyReceiveBody"),
         LANTAVAN.Server.Constants.ItemName(int.Parse(Message.payload) )
            + "x" + GetSenderId());
    }

    public override UnityEngine.Sprite GetReceptionIcon()
    {
        // The icon is resolved from the payload parsed as an item id.
        return UnityEngine.Resources.Load<UnityEngine.Sprite>(LANTAVAN.Server.Constants.ItemIcon(int.Parse(Message.payload)));
    }

    public override string GetReceptionTitle()
    {
        return LocalizationMediator.Localize("msgMovesReceiveTitle");
    }

    public override string GetReceptionBody()
    {
        SocialPlayer friend = FriendMediator.GetFriend(Message.senderId)
            ;
        string name = friend == null ? string.Empty : friend.User.Name; ;

        name = FirstName(name);

        return string.Format(LocalizationMediator.Localize("msgMovesReceiveBody"), name);
    }

    public override string GetReceptionButton()
    {
        return LocalizationMediator.Localize("msgMovesReceiveButton");
    }

    public override void Apply()
    {
        MatchMediator.MoreMovesFromMSG = true;
    }
}
