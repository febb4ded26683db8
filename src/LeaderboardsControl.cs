/*
 * Fills a scroll list with the top-restaurant leaderboard, fetched asynchronously from
 * FriendMediator, with one instantiated panel per entry. When the list is short and the user is
 * logged in, it also appends an invite panel. Start locks the screen to portrait and Close
 * restores the saved setting, so Start must run before Close. LoginCallback clears the list and
 * fetches again after a successful login.
 */
using UnityEngine;
using UnityEngine.UI;
using SocialModule;
using LANTAVAN.Localization;
using LANTAVAN.Utilities;

public class LeaderboardsControl : AnimatedPopupControl {

    public LeaderboardPanel[] panels;
    public Transform scrollListParent;

    public GameObject FenreNixButton;
    public GameObject invitePanel;
    public GameObject loadingSpinner;

    /// <summary>
    /// Landscape permission saved by Start and written back by Close; it stays true if Start never
    /// ran.
    /// </summary>
    private bool _shouldAllowRot = true;

    void Start() {
        PopulateLeaderboard();
        _shouldAllowRot = ScreenRotation.AllowLandscape;
        ScreenRotation.AllowLandscape = false;
        if (FenreNixButton != null) {
            FenreNixButton.SetActive(!SocialMediator.LoggedInToFenreNix());
        }
    }

    public void PopulateLeaderboard() {
        loadingSpinner.SetActive(true);
        FriendMediator.RetrieveTopRestaurants((result, friends) => {
            // The fetch returns later; if the popup was destroyed meanwhile, Unity's null check on
            // this catches it and nothing is touched.
            if (this == null || gameObject == null || loadingSpinner == null) {
                return;
            }
            loadingSpinner.SetActive(false);
            if (!result.Succeeded || friends == null) {
                return;
            }
            for (int i = 0; i < friends.Count; i++) {
                // Entries past the last prefab reuse it: with three prefabs, ranks 1 to 3 use
                // panels[0..2] and rank 4 onward uses panels[2].
                LeaderboardPanel panel = panels[Mathf.Min(i, panels.Length - 1)];
                panel = Instantiate(panel);
                panel.transform.SetParent(scrollListParent, false);
                panel.FillLeaderboardInfo(friends[i], Close, i + 1);
            }
            // if top 10 arent full (in case that all the users has the same score)
            if (friends.Count < 10 && SocialMediator.LoggedInToFenreNix()) {
                // show invite panel
                GameObject invitePanelGO = Instantiate(invitePanel);
                invitePanelGO.transform.SetParent(scrollListParent, false);
            }
        });
    }

    public override void Close() {
        base.Close();
        ScreenRotation.AllowLandscape = _shouldAllowRot;
    }

    public void LoginCallback(Result result) {
        if (FenreNixButton != null) {
            FenreNixButton.SetActive(!SocialMediator.LoggedInToFenreNix());
        }
        if (!result.Succeeded) {
            return;
        }
        // destroy contents of scroll list
        int childCount = scrollListParent.childCount - 1;
        for (int c = childCount; c >= 0; c--) {
            GameObject.Destroy(scrollListParent.GetChild(c).gameObject);
        }
        PopulateLeaderboard();
    }

    public void FenreNixConnect() {
        if (SocialMediator.LoggedInToFenreNix()) {
            return;
        }
        if (Reachability.IsReachable(showDisplay: true)) {
        }
        AnalyticsMediator.FireEvent("Social:ClickedLogin:Leaderboard");
    }

}
