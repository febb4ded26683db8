/*
 * Lets the player send lives to friends through the shared friend list. The list is capped at five
 * random friends, and friends are gated per recipient with the "Life" key. When logged in, an
 * analytics event records how many friends were selected.
 */
using SocialModule;
using LANTAVAN.Server;
using UnityEngine;

public class SendLifePopup : FriendRequestsPopup
{
    public SendLifePopup()
        : base(new FriendRequestData()
        {
            titleKey = "sendLivesTitle",
            buttonKey = "sendLivesAccept",
            flair = Resources.Load<Sprite>("SendLivesFlair"),
            btnFlair = Resources.Load<Sprite>("SendLivesButtonFlair")
        })
    { }

    public override int MaxFriendDisplay
    {
        get
        {
            return 5;
        }
    }

    public override void ApplySelected(System.Collections.Generic.List<string> selected, System.Action<Result> callback)
    {
        SendMessage(selected, new LifeMessageShell(), callback);
        if (SocialMediator.LoggedInToFenreNix())
        {
            // Fires right after the send starts, without waiting for its result, and counts the
            // selected ids.
            AnalyticsMediator.FireEvent("Social:MessagePopups:SentLife", (float)selected.Count);
        }
    }

    public override bool FriendInteractable(string id)
    {
        // A friend whose "Life" gate is closed shows as a disabled slide.
        return MessageTimeGating.CanSendMessage(id, "Life");
    }
}
