/*
 * Fills one leaderboard row for a friend and lets the player send that friend a life. Populate
 * writes the name, score and rank, and shows the crown only for rank 1. It enables the send button
 * only for other players who are not time-gated. It also starts an asynchronous avatar download
 * behind a spinner. SendLife uses the stored id and greys the button on success.
 */
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

public class FriendPanel : MonoBehaviour
{
  public Image avatar;
  public Text nameTxt;
  public Text scoreTxt;
  public Text positionTxt;
  public Image crown;
  public Button sendLife;
  public GameObject loadingSpinner;

  private string _friendId;

  public void Populate(FriendPanelData data)
  {
    _friendId = data.id;

    nameTxt.text = data.name;
    scoreTxt.text = data.score.ToString();
    positionTxt.text = data.position + ".";
    crown.enabled = data.position == 1;

    SetButtonInteractable(_friendId != SocialModule.SocialMediator.PrimaryNetwork.UserId && FriendInteractable(_friendId));

    loadingSpinner.SetActive(true);
    FriendMediator.RetrieveProfilePicture(data.id, (result, texture) =>
    {
      // The download can finish after the panel is destroyed, so the panel itself is checked
      // before any field is touched. On failure only the spinner is hidden and the existing sprite
      // stays.
      if (this == null || avatar == null || !result.Succeeded || !texture)
      {
        if (this != null && loadingSpinner != null) loadingSpinner.SetActive(false);
        return;
      }

      avatar.sprite = SpriteTools.SpriteFromTexture(texture);
      loadingSpinner.SetActive(false);
    });
  }

  public void SendLife()
  {
    MessageMediator.SendMessage(_friendId, new LifeMessageShell(), delegate (SocialModule.Result result)
    {
      if (result.Succeeded)
      {
        SetButtonInteractable(false);
        PopupMachine.Spawn(new GenericPopup("messageTitle", "messageSuccess", CloseTrigger.HandleSelf), true);
      }
      else
      {
        PopupMachine.Spawn(new GenericPopup("messageTitle", string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("messageFailure"), result.error), CloseTrigger.HandleSelf), true);
      }
    });
  }

  private bool FriendInteractable(string id)
  {
    return MessageTimeGating.CanSendMessage(id, "Life");
  }

  private void SetButtonInteractable(bool value)
  {
    sendLife.interactable = value;
    // A disabled button is tinted to 60% grey with 60% alpha.
    sendLife.image.color = value ? Color.white : new Color(0.6f, 0.6f, 0.6f, 0.6f);
  }
}
