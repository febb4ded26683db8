/*
 * Lets the player send moves to friends. Like the lives popup, it shows at most five random
 * friends, gates each recipient with the "Moves" key and, when logged in, logs the selection
 * count.
 */
using SocialModule;
using LANTAVAN.Server;
using UnityEngine;

public class SendMovesPopup : FriendRequestsPopup
{
    public SendMovesPopup()
        : base(new FriendRequestData()
        {
            titleKey = "sendMovesTitle",
            buttonKey = "sendMovesAccept",
            flair = Resources.Load<Sprite>("SendMovesFlair"),
            btnFlair = Resources.Load<Sprite>("SendMovesButtonFlair")
        })
    { }

    public override int MaxFriendDisplay
    {
        get
        {
            // With more than five friends, RandomlySelect picks five at random each time the list
            // is fetched.
            return 5;
        }
    }

    public override void ApplySelected(System.Collections.Generic.List<string> selected, System.Action<Result> callback)
    {
        SendMessage(selected, new MovesMessageShell(), callback);
        if (SocialMediator.LoggedInToFenreNix())
        {
            // Logged once the send starts, regardless of its outcome.
            AnalyticsMediator.FireEvent("Social:MessagePopups:SentMoves", (float)selected.Count);
        }
    }

    public override bool FriendInteractable(string id)
    {
        return MessageTimeGating.CanSendMessage(id, "Moves");
    }
}
