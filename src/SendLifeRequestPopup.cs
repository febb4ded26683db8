/*
 * Lets the player ask friends for lives. It keeps the base limit of -1, so every friend is listed,
 * and gates each recipient with the "LifeRequest" key. When logged in, it logs how many friends
 * were asked.
 */
using SocialModule;
using LANTAVAN.Server;
using UnityEngine;

public class SendLifeRequestPopup : FriendRequestsPopup
{
    public SendLifeRequestPopup()
        : base(new FriendRequestData()
        {
            titleKey = "askLivesTitle",
            buttonKey = "askLivesAccept",
            flair = Resources.Load<Sprite>("AskForLivesFlair"),
            btnFlair = Resources.Load<Sprite>("AskForLivesButtonFlair")
        })
    { }

    public override void ApplySelected(System.Collections.Generic.List<string> selected, System.Action<Result> callback)
    {
        SendMessage(selected, new LifeRequestMessageShell(), callback);
        if (SocialMediator.LoggedInToFenreNix())
        {
            // Fires once the send starts, not once it succeeds, with the number of selected
            // friends.
            AnalyticsMediator.FireEvent("Social:MessagePopups:SentLifeRequest", (float)selected.Count);
        }
    }

    public override bool FriendInteractable(string id)
    {
        return MessageTimeGating.CanSendMessage(id, "LifeRequest");
    }
}
