/*
 * Renders one celebrity slot on the wall. Init sorts the celebrity's requirements into seen and
 * unseen by whether the toot id is in GameStateAssistant.TootsShown. It picks a state: gold if
 * unlocked, shown if any toot has been seen, hidden otherwise. It then compares that state with
 * the one PolaroidTracker stored last time, saving the new one if it changed. A change from shown
 * to gold plays the gold unveil sequence instead of applying the state directly. A badge counts
 * toots seen since the toot popup was last opened, and OpenTootPopup records that count and clears
 * the badge.
 */
using System.Collections;
using System.Collections.Generic;
using BraleTix.Net;
using LANTAVAN.Localization;
using LANTAVAN.Server;
using UnityEngine;
using UnityEngine.UI;
using LANTAVAN.AssetLibrary;
using UserInterface.System;
using Random = UnityEngine.Random;


public class Polaroid : MonoBehaviour
{
	#region Editor
	public Image avatarImg;
	public Image silhouetteImg;
	public Image backgroundImg;
	public Image signatureImg;
	public Image flashCover;
	public Image goldCover;
	public GameObject moreComing;
	public Text nameTxt;
	public Text buffTxt;
	public Text unlockTxt;
	public Color goldColour;
	public GameObject indicator;
	public Text indicatorText;
	public Animator indicatorAnimator;
	public GameObject button;
	public GameObject VIP;
	public Animator VIPAnim;
	public Image pin;
	public Sprite pinL;
	public Sprite pinR;
	public Sprite backgroundGold;
	public Button polaroidButton;
	public AnimationCurve fadeInCurve;
	public Material _goldCoverMat;
    public GameObject glowParticles;
    public GameObject goldPassiveParticles;
    #endregion

    #region Variables
    private Celebrity _celeb;
	private Sprite _celebAvatar;
	private PolaroidState _state;
	private readonly List<CelebrityRequirement> _unseenToots = new List<CelebrityRequirement>();
	private readonly List<CelebrityRequirement> _seenToots = new List<CelebrityRequirement>();
	/// <summary>
	/// Static, so all polaroids updating in the same frame share one pending flag and trigger a
	/// single save.
	/// </summary>
	private static bool _NeedsSave = false;
    #endregion

    #region Processes
    public void Init(Celebrity celebrity)
	{
		int celebNum = celebrity.id;

		_celebAvatar = AssetLibraryAssistant.Load<Sprite>("celeb" + celebNum);

		// The pin sprite is seeded from the celebrity id, so each celebrity shows the same pin on
		// every visit.
		pin.sprite = GetPinSprite(celebNum);
		pin.SetNativeSize();
		_celeb = celebrity;
		nameTxt.text = _celeb.GetLocalName();
		buffTxt.text = "Buff: +" + _celeb.reward * 100f + "%" +
					   LocalizationMediator.Localize("productStandard").Substring(4);
		unlockTxt.text = string.Format(LocalizationMediator.Localize("celebUnlockLevel"), _celeb.unlockLevel);
		for (int r = 0; r < celebrity.requirements.Count; r++)
		{
			if (GameStateAssistant.TootsShown.Contains(celebrity.requirements[r].tootId))
			{
				_seenToots.Add(celebrity.requirements[r]);
			}
			else
			{
				_unseenToots.Add(celebrity.requirements[r]);
			}
		}

		_state = GetState(celebNum);

		PolaroidState lastState = PolaroidTracker.GetLastState(celebrity.id);
		// The tracker is written only when the state differs from the stored one, which saves a
		// write on every visit.
		if (_state != lastState)
		{
			UpdateTrackerInfo();
		}

		// Only a shown-to-gold change animates. Hidden-to-gold, or a first visit with a gold
		// state, applies the gold look at once.
		if (lastState == PolaroidState.shown && _state == PolaroidState.gold)
		{
			StartCoroutine(UnveilGold());
		}
		else
		{
			SetPolaroidState(_state);
		}

		SetIndicator();
	}

	private void UpdateTrackerInfo()
	{
		PolaroidTracker.SetLastState(_celeb.id, _state);
		_NeedsSave = true;
		StartCoroutine(CheckForSave());
	}

	/// <summary>
	/// With several polaroids in one frame, the first coroutine to pass the end of frame clears the
	/// flag and saves, and the rest skip the save.
	/// </summary>
	private IEnumerator CheckForSave()
	{
		yield return new WaitForEndOfFrame();
		if (_NeedsSave)
		{
			_NeedsSave = false;
			PolaroidTracker.Save();
		}
	}


	private void SetPolaroidState(PolaroidState polaroidState)
	{
		// Gold applies the full look, with signature, gold texts, VIP badge and avatar. Shown and
		// hidden both get the silhouette, and shown also turns on the name, buff and button.
		// Hidden keeps the unlock-level text and a non-interactive button.
		if (polaroidState == PolaroidState.gold)
		{
			backgroundImg.sprite = backgroundGold;
			SetSignature();
			nameTxt.color = goldColour;
			buffTxt.color = goldColour;
			VIP.SetActive(true);
			SetAvatar();
			SetActive();
            goldPassiveParticles.SetActive(true);
        }
		else
		{
			SetSilhoutte();
		}

		if (polaroidState == PolaroidState.shown)
		{
			SetActive();
		}
	}

	private void SetSilhoutte()
	{
		silhouetteImg.sprite = _celebAvatar;
		silhouetteImg.SetNativeSize();
		silhouetteImg.gameObject.SetActive(true);
	}

	private void SetAvatar()
	{
		avatarImg.sprite = _celebAvatar;
		avatarImg.SetNativeSize();
		avatarImg.gameObject.SetActive(true);
	}

	private void SetActive()
	{
		nameTxt.text = _celeb.GetLocalName();
		buffTxt.text = "Buff: +" + _celeb.reward * 100f + "%" +
					   LocalizationMediator.Localize("productStandard").Substring(4);
		button.SetActive(true);
		nameTxt.gameObject.SetActive(true);
		buffTxt.gameObject.SetActive(true);
		unlockTxt.gameObject.SetActive(false);
		polaroidButton.interactable = true;
	}

	private void SetSignature()
	{
		signatureImg.sprite = AssetLibraryAssistant.Load<Sprite>("celebSig" + _celeb.id);
		signatureImg.gameObject.SetActive(true);
	}

	private void SetIndicator()
	{
		// Example: 3 seen toots and a stored amount of 1 show a badge of "2". A zero or negative
		// difference hides it.
		SetIndicator((_seenToots.Count - PolaroidTracker.GetLastSeenAmount(_celeb.id)));
	}

	public void SetIndicator(int amount)
	{
		// Any count of zero or less hides the badge and stops the jiggle animation.
		if (amount <= 0)
		{
			indicator.SetActive(false);
			indicatorAnimator.SetBool("Jiggle", false);
		}
		else
		{
			indicator.SetActive(true);
			indicatorAnimator.SetBool("Jiggle", true);
			indicatorText.text = amount.ToString();
		}
	}

	public void SetAsComingSoon()
	{
		moreComing.SetActive(true);
	}

	private Sprite GetPinSprite(int id)
	{
		// Seeding with the id makes the pin choice repeatable. Reseeding from server time
		// afterwards keeps later UnityEngine.Random calls from following that fixed sequence.
		Random.seed = id;
		bool picR = ((Random.Range(0, 2)) == 0);
		Random.seed = (int)NetManager.Instance.ServerTimeUTC.Ticks;
		return picR ? pinL : pinR;
	}

	private PolaroidState GetState(int id)
	{
		if (CelebrityHandler.CheckCelebrityUnlocked(id))
		{
			return PolaroidState.gold;
		}
		if (_seenToots.Count > 0)
		{
			return PolaroidState.shown;
		}
		return PolaroidState.hidden;
	}

	/// <summary>
	/// Storing the current seen count means the badge stays hidden until more toots are seen.
	/// </summary>
	public void OpenTootPopup()
	{
		SetIndicator(0);
		PolaroidTracker.SetLastSeenAmount(_celeb.id, _seenToots.Count);
		PopupMachine.Spawn(new CelebTootPopup(_celeb.id, _seenToots, _unseenToots), true);
	}

    #endregion

    #region Animation



    private IEnumerator UnveilShown()
    {
        flashCover.gameObject.SetActive(true);
		SetPolaroidState(PolaroidState.hidden);
        yield return new WaitForSeconds(1.2f);

        PopupMachine.Spawn(new FlashPopup(), true);

        AudioController.Instance.PlaySound("CameraClick");
        SetPolaroidState(PolaroidState.shown);
        SetIndicator();
		silhouetteImg.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.4f);
        float span = 1.5f;
        float startTime = Time.time;
        float p = 0.0f;
        Color colour = flashCover.color;

        while (p < 1.0f)
        {
            p = (Time.time - startTime) / span;
            colour.a = fadeInCurve.Evaluate(p);
            flashCover.color = colour;
            yield return null;
        }
        flashCover.gameObject.SetActive(false);
    }

    /// <summary>
    /// The steps run in this order: name, a 0.4 second pause, gold text and avatar, a flash
    /// develop, a gold sound and a 2 second gold fill, a 0.2 second pause, a 0.6 second signature,
    /// the VIP badge, then buttons and a patron refresh. SetPolaroidState is not called on this
    /// path.
    /// </summary>
    private IEnumerator UnveilGold()
    {
		nameTxt.text = _celeb.GetLocalName();
        yield return new WaitForSeconds(0.4f);
		nameTxt.color = goldColour;
		buffTxt.color = goldColour;
	    SetAvatar();

		yield return StartCoroutine(DevelopPolaroid());

		AudioController.Instance.PlaySound("CelebrityGoldFill");

		yield return StartCoroutine(TurnGold());

	    yield return new WaitForSeconds(0.2f);

		yield return StartCoroutine(SignPolaroid());
		VIP.SetActive(true);
		VIPAnim.enabled = true;

		SetActive();

		PatronPlacement.Instance.RefreshPatrons();
	}

	/// <summary>
	/// The material's "_Amount" falls from 0.4 to 0 over 2 seconds; at 1 second it is 0.2. The gold
	/// background is set only after the fill ends.
	/// </summary>
	private IEnumerator TurnGold()
	{
		goldCover.gameObject.SetActive(true);
        float span = 2.0f;
        float startTime = Time.time;
        float p =1.0f;

        while (p > 0.0f)
        {
            p = 1.0f-(Time.time - startTime) / span;
            var amount = p*0.4f;
            _goldCoverMat.SetFloat("_Amount", amount);
	        yield return null;
        }

	    backgroundImg.sprite = backgroundGold;
		
		goldCover.gameObject.SetActive(false);
	}

	private IEnumerator DevelopPolaroid()
	{
        PopupMachine.Spawn(new FlashPopup(), true);
		
		flashCover.gameObject.SetActive(true);

		AudioController.Instance.PlaySound("CameraClick");

        float span = 1.5f;
        float startTime = Time.time;
        float p = 0.0f;
        Color colour = flashCover.color;

        // The alpha follows fadeInCurve, evaluated at the fraction of the 1.5 seconds elapsed, and
        // the cover is hidden when the fraction reaches 1.
        while (p < 1.0f)
        {
            p = (Time.time - startTime) / span;
            colour.a = fadeInCurve.Evaluate(p);
            flashCover.color = colour;
            yield return null;
        }

        flashCover.gameObject.SetActive(false);
    }

	private IEnumerator SignPolaroid()
	{

		SetSignature();
		AudioController.Instance.PlaySound("signature");
		float span = 0.6f;
		float startTime = Time.time;
		float p = 0.0f;

		// The signature fills in proportion to elapsed time; at 0.3 of its 0.6 seconds the fill
		// amount is 0.5.
		while (p < 1.0f)
		{
			p = (Time.time - startTime) / span;
			signatureImg.fillAmount = p;
			yield return null;
		}
		AudioController.Instance.PlaySound("CelebrityVIPpop");
	}
	#endregion

}
