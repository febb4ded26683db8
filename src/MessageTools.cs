/*
 * Turns each inbox message into the MessageShell subclass that knows how to show and apply it. A
 * message whose type is not recognised is logged and still gets a shell, so a caller never
 * receives null.
 */
using LANTAVAN.Server.Core.LocalData;

/// <summary>
/// Picks the shell that matches a message's type.
/// </summary>
public static class MessageTools
{
    public static MessageShell Encapsuate(Message message)
    {
        // Cases match the type string exactly and case-sensitively, so "life" goes to the default
        // branch; a null type also lands there.
        switch (message.type)
        {
            case "Life": return new LifeMessageShell(message);
            case "LifeRequest": return new LifeRequestMessageShell(message);
            case "Moves": return new MovesMessageShell(message);
            case "Support": return new SupportMessageShell(message);
            case "System": return new SystemMessageShell(message);
            case "CDKey": return new CDKeyMessageShell(message);
            default:
                UnityEngine.Debug.LogWarning("MessageTools - unknown message type " + message.type);
                return new UnknownMessageShell(message);
        }
    }

    /// <summary>
    /// A type this version does not know shows its type name, grants nothing and can be deleted.
    /// </summary>
    private class UnknownMessageShell : MessageShell
    {
        public UnknownMessageShell(Message message)
            : base(message)
        {
        }

        /// <summary>
        /// With no known wording, the raw type string is used as the title on both sides.
        /// </summary>
        public override string GetDisplayTitle() { return Message.type; }
        public override string GetDisplayBody() { return string.Empty; }
        public override UnityEngine.Sprite GetReceptionIcon() { return null; }
        public override string GetReceptionTitle() { return Message.type; }
        public override string GetReceptionBody() { return string.Empty; }
        public override string GetReceptionButton() { return string.Empty; }
    }
}
