/*
 * Shows one celebrity requirement: the avatar, the message and a tick that may be animated. Locked
 * panels dim the listed images, clear the message and show the locked label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TootPanel : MonoBehaviour
{
    public Image avatarImg;
    public Text messageTxt;
    public GameObject lockedTxt;
    public Image checkImg;
    public Animator tickAnim;
    public List<Image> greyOnLocked;

    public void Setup(Sprite avatar, string message, bool tickOn)
    {
        avatarImg.sprite = avatar;
        messageTxt.text = message;
        // This only toggles the tick's visibility; AnimateTick plays its animation separately.
        checkImg.enabled = tickOn;
    }

    public void AnimateTick()
    {
        AudioController.Instance.PlaySound("CelebrityObjectiveComplete");
        tickAnim.enabled = true;
    }

    public void SetNotActive(Sprite avatar)
    {
        for (int i = 0; i < greyOnLocked.Count; i++)
        {
            // Each listed image drops to 40 percent opacity, and its colour is replaced with
            // white.
            greyOnLocked[i].color = new Color(1f, 1f, 1f, 0.4f);
        }
        Setup(avatar, string.Empty, false);
        lockedTxt.SetActive(true);
    }

   
}
