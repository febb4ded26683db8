/*
 * Fills a stats popup from game-state, wallet, patron, celebrity and friend data when it starts,
 * and blocks landscape rotation while it is open. Start saves the current rotation setting before
 * forcing portrait, and Close restores the saved value, so rotation comes back only if Close runs.
 * The friend count arrives asynchronously and replaces a placeholder zero.
 */
using System.Collections.Generic;
using LANTAVAN;
using LANTAVAN.Server;
using UnityEngine;
using UnityEngine.UI;
using UserInterface;
using UserInterface.Popups;
using UserInterface.System;
using UserInterface.States;
using SocialModule;

public class StatsControl : PopupControl
{
    public Text spendText;
    public Text capacityText;
    public Text celebVisitsText;
    public Text featuresOwnedText;
    public Text starsEarnedText;
    public Text friendRestaurantsText;
    public Text celebBonusText;
    public Animator celebVisitIcon;

    /// <summary>
    /// Holds the rotation setting from before the popup opened.
    /// </summary>
    bool _shouldAllowRot = true;

    void Start()
    {
	    InitStats();

        _shouldAllowRot = ScreenRotation.AllowLandscape;
        ScreenRotation.AllowLandscape = false;
    }

    void InitStats()
    {
        spendText.text = GameStateAssistant.RestaurantValue.ToString();

        capacityText.text = PatronQueue.Level.ToString();

        celebVisitsText.text = GameStateAssistant.CelebritiesVisited.Count.ToString();

        int featureCount = 0;
        foreach (string id in WalletAssistant.DurablePurchases)
        {
            // Counts durable purchase ids that contain "hb.r.ftr." but are not exactly
            // "hb.r.ftr.na.empty"; for ids "hb.r.ftr.a", "hb.r.ftr.na.empty" and "x.y" the count
            // is 1.
            if (id.Contains("hb.r.ftr.") && id != "hb.r.ftr.na.empty")
            {
                featureCount++;
            }
        }
        featuresOwnedText.text = featureCount.ToString();
        starsEarnedText.text = GameStateAssistant.RetrieveUserTotalStarCount().ToString();

        friendRestaurantsText.text = "0"; // temporary value until callback is made
        FriendMediator.RetrieveFriends(delegate(SocialModule.Result result, List<SocialPlayer> friends)
        {
            // The callback may run after the popup is destroyed; Unity's null check on this skips
            // the update then, as does a failed result or a null list.
            if (result.Succeeded && this != null && gameObject != null && friends != null)
            {
                friendRestaurantsText.text = friends.Count.ToString();
            }
        });

        if (CelebrityHandler.VisitingCelebrity != null)
        {
            // Shows puzzles seen out of a fixed three, for example "2/3"; with no visiting
            // celebrity the text keeps its prefab value.
            celebBonusText.text = CelebrityHandler.VisitingCelebrity.puzzlesSeen + "/3";
        }

        // Enables the icon animator only the first time stats are shown, then sets the shared flag
        // so later openings skip it.
        if (CelebrityHandler.seenCelebrityStat == false)
        {
            celebVisitIcon.enabled = true;
            CelebrityHandler.seenCelebrityStat = true;
        }
    }

    public void Options()
    {
        PopupMachine.Spawn(new OptionsPopup(false), true);
    }

    public override void Close()
    {
        base.Close();
        // Rotation is restored after base.Close has run.
        ScreenRotation.AllowLandscape = _shouldAllowRot;
    }


}
