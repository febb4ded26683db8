/*
 * Shows one friend-leaderboard row: name, score, place, a place-based background and an avatar.
 * Places are 0-based; the first few show medals and later ones a number. SetPlaceAnimated changes
 * the place over a duration, cross-fading the background and switching the label halfway.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PersonPanel : MonoBehaviour {
    public Text nameText;
    public Text scoreText;
    public Text placeText;
    public Image avatar;
    public Image background;
    public Image backgroundFade;
    public GameObject[] medals;
    public Sprite[] backgrounds;
    public GameObject winParticle;

    public void Init(string name, string id, string score, int place) {
        nameText.text = name;
        scoreText.text = score;
        SetPlace(place);
        background.sprite = GetBackground(place);
        // The current user's avatar comes from the local "userAvatar" resource. Others are fetched
        // asynchronously, and the callback returns if the panel was destroyed or the fetch failed.
        if (id == SocialModule.SocialMediator.PrimaryNetwork.UserId) {
            avatar.sprite = SpriteTools.SpriteFromTexture(Resources.Load<Texture2D>("userAvatar"));
        } else {
            FriendMediator.RetrieveProfilePicture(id, (result, pic) => {
                if (this == null || avatar == null || !result.Succeeded) {
                    return; // not a succesful operation
                }
                avatar.sprite = SpriteTools.SpriteFromTexture(pic);
            });
        }
    }

    public void SetPlaceAnimated(int place, float duration) {
        StartCoroutine(PlaceAnimated(place, duration));
    }

    private IEnumerator PlaceAnimated(int place, float duration) {
        Sprite newBg = GetBackground(place);
        bool fadeBg = newBg != background.sprite;
        // The new background fades in on an overlay from alpha 0 to 1, then becomes the base
        // sprite and the overlay is hidden, so the swap never shows.
        if (fadeBg) {
            backgroundFade.sprite = newBg;
            backgroundFade.enabled = true;
            backgroundFade.color = new Color(1, 1, 1, 0);
        }
        float startTime = Time.time;
        float t = 0;
        bool setPlace = false;
        while (t < 1) {
            t = Mathf.Min((Time.time - startTime) / duration, 1);
            if (fadeBg) {
                backgroundFade.color = new Color(1, 1, 1, t);
            }
            // The label changes once, at the halfway point; reaching place 0 also turns on the win
            // particle.
            if (t > 0.5f && !setPlace) {
                setPlace = true;
                SetPlace(place);
                if (place == 0) {
                    winParticle.SetActive(true);
                }
            }
            yield return null;
        }
        if (fadeBg) {
            background.sprite = newBg;
            backgroundFade.enabled = false;
        }
    }

    private void SetPlace(int place) {
        for (int i = 0; i < medals.Length; i++) {
            medals[i].SetActive(place == i);
        }
        // Example with three medals: places 0 to 2 show medals 0 to 2 and hide the label; place 3
        // hides every medal and shows "4.".
        if (place >= medals.Length) {
            placeText.text = (place + 1) + ".";
        }
        placeText.enabled = place >= medals.Length;
    }

    private Sprite GetBackground(int place) {
        // Places past the last sprite reuse it.
        return backgrounds[Mathf.Clamp(place, 0, backgrounds.Length - 1)];
    }
}
