/*
 * Shows a level's friend leaderboard as a horizontal row of friend panels, or an invite prompt
 * instead. Setup shows the connected view only when the primary network is logged in, then fetches
 * high scores asynchronously. The callback shows the invite panel when no Facebook friends appear.
 * Otherwise it spawns one panel per player in list order and then scrolls so the user's panel is
 * centred. InviteFriends reports the invite outcome to analytics.
 */
using System.Collections;
using System.Collections.Generic;
using LANTAVAN.Localization;
using LANTAVAN.Server;
using UnityEngine;
using UnityEngine.UI;

public class SocialPanel : MonoBehaviour
{
  public GameObject connectedPanel, invitePanel;
  public GameObject loadingSpinner;

  public RectTransform contentParent;
  public FriendPanel panelPrefab;

  public ScrollRect scroller;

  private bool Connected { get { return SocialModule.SocialMediator.PrimaryNetwork.IsLoggedIn; } }

  public void Setup(int level)
  {
    connectedPanel.SetActive(Connected);
    if (Connected == false)
    {
      return;
    }

    loadingSpinner.SetActive(true);
    FriendMediator.RetrieveHighscoresForLevel(level, delegate(SocialModule.Result result, List<FriendMediator.OrderedPlayer> players)
    {
      // The request can complete after this panel is destroyed, and returning here avoids touching
      // destroyed objects.
      if(this == null || loadingSpinner == null)
      {
        return;
      }

      loadingSpinner.SetActive(false);

      if (!result.Succeeded || players == null)
      {
        return;
      }

      if (ShowInvitePanel(players, level) == true)
      {
        return;
      }

      // This stays 0 when the user is not in the list, so the scroll then centres the first panel.
      int userPos = 0;
      for (int i = 0; i < players.Count; i++)
      {
        bool isUser = players[i].person.User.Id == SocialModule.SocialMediator.PrimaryNetwork.UserId;
        if (isUser == true)
        {
          userPos = i;
        }

        FriendPanelData data = new FriendPanelData
        {
          id = players[i].person.User.Id,
          name = isUser ? LocalizationMediator.Localize("selfName") : GetFirstName(players[i].person.User.Name),
          position = players[i].position,
          score = players[i].person.Data.Scores[level],
          isUser = isUser
        };

        FriendPanel panel = Instantiate(panelPrefab);
        panel.transform.SetParent(contentParent.transform, false);
        panel.Populate(data);
      }

      StartCoroutine(CenterScrollOnUserPos(userPos));
    });
  }

  private IEnumerator CenterScrollOnUserPos(int userPos)
  {
    // Waits until layout has sized the newly added panels, because the content width is read next.
    yield return new WaitForEndOfFrame();

    float windowSize = 396f;
    float contentSize = contentParent.sizeDelta.x;

    // This assumes equal-width panels; content 1000 wide with 5 children gives 200 per panel.
    float segmentSize = contentSize / contentParent.childCount;

    // For userPos 2 this gives 2*200+100 = 500; subtracting half the 396 window gives 302, and
    // 302/(1000-396) = 0.5 puts the panel mid-window.
    float userDistFromLeft = userPos * segmentSize + (segmentSize * 0.5f);
    userDistFromLeft -= windowSize / 2f;

    // When the content is no wider than the window the denominator is zero or negative, and
    // Clamp01 bounds the result; a NaN result is treated as 0.
    float normPos = userDistFromLeft / (contentSize - windowSize);
    if (float.IsNaN(normPos)) normPos = 0f;
    normPos = Mathf.Clamp01(normPos);

    scroller.normalizedPosition = new Vector2(normPos, 0);

  }

  private bool ShowInvitePanel(List<FriendMediator.OrderedPlayer> scores, int level)
  {
    if (ConfigAssistant.UseFacebookInvite == false)
    {
      return false;
    }

    if (SocialModule.SocialMediator.LoggedInToFenreNix() == false)
    {
      return false;
    }

    int friendCount = 0;
    for (int i = 0; i < scores.Count; i++)
    {
      if (scores[i].person.User.NetworkAssociation == "Facebook")
      {
        friendCount++;
      }
    }

    // Returning true makes Setup skip building the leaderboard.
    bool enablePanel = friendCount <= 0;
    invitePanel.SetActive(enablePanel);
    return enablePanel;
  }

  private string GetFirstName(string name)
  {
    // Only the text before the first space is shown, so a two-word name shows just its first word.
    string[] parts = name.Split(new[] { ' ' });
    return parts[0];
  }

  public void InviteFriends()
  {
    FriendMediator.InviteFriends(delegate (SocialModule.Result result)
    {
      if (result.Succeeded == true)
      {
        AnalyticsMediator.FireSocialInvite("SocialPanel");
      }

      AnalyticsMediator.FireEvent("Social:Invite:SocialPanel-" + (result.Succeeded == true ? "Succeeded" : "Failed"));
    });
  }
}
