using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UserInterface.States;
using UserInterface.Popups;

public class CelebrityButton : MonoBehaviour
{
	public Animator anim;
	private List<int> _celebsUnlocked;
	public Text indicator;
	public GameObject indicatorObj;

	void Start()
	{
		RestaurantEditor.OnRestaurantUpdated += OnRestaurantUpdated;
		// A copy is kept so newly unlocked celebrities can be found after a purchase by comparing
		// with the live list.
		_celebsUnlocked = new List<int>(CelebrityHandler.CelebsUnlocked);
		PolaroidTracker.OnMessagesChecked += OnMessagesChecked;
		SetIndicator();
	}

	void OnMessagesChecked()
	{
		SetIndicator();
	}

	void SetIndicator()
	{
		int num = PolaroidTracker.TotalUnreadMessages();
		indicatorObj.SetActive(num > 0);
		if (num == 0)
		{
			return;
		}
		indicator.text = num.ToString();
	}

	void OnDestroy()
	{
		RestaurantEditor.OnRestaurantUpdated -= OnRestaurantUpdated;
		PolaroidTracker.OnMessagesChecked -= OnMessagesChecked;
	}

	/// <summary>
	/// Only purchases can unlock celebrities, so other restaurant updates are ignored.
	/// </summary>
	void OnRestaurantUpdated(RestaurantBuilding.RestaurantData data, bool fromPurchase, RestaurantProduct product)
	{
		if (!fromPurchase)
		{
			return;
		}
		CelebrityHandler.CelebrityStartCheck();
		// A popup spawns for each id missing from the snapshot; several can spawn from one
		// purchase.
		if (_celebsUnlocked.Count < CelebrityHandler.CelebsUnlocked.Count)
		{
			List<int> cUnlocked = CelebrityHandler.CelebsUnlocked;
			for (int i = 0; i < cUnlocked.Count; i++)
			{
				if (_celebsUnlocked.Contains(cUnlocked[i]))
				{
					continue;
				}
				SpawnTootPopup(cUnlocked[i], product);
			}
			// The snapshot then refers to the handler's live list, so it no longer stays a
			// separate copy.
			_celebsUnlocked = CelebrityHandler.CelebsUnlocked;
		}
	}

	void SpawnTootPopup(int celebId, RestaurantProduct product)
	{
		Celebrity c = CelebrityHandler.GetCelebrityById(celebId);
		List<CelebrityRequirement> unlocked = new List<CelebrityRequirement>();
		List<CelebrityRequirement> locked = new List<CelebrityRequirement>();
		int index = 0;
		for (int i = 0; i < c.requirements.Count; i++)
		{
			if (LANTAVAN.Server.GameStateAssistant.TootsShown.Contains(c.requirements[i].tootId))
			{
				if (product.Id == c.requirements[i].targetItem)
				{
					// Sets the popup's start index to the position of the requirement the
					// purchased item met among the unlocked ones; 0 if none matched.
					index = unlocked.Count;
				}
				unlocked.Add(c.requirements[i]);
			}
			else
			{
				locked.Add(c.requirements[i]);
			}
		}
		CelebTootPopup popup = new CelebTootPopup(celebId, unlocked, locked, index);
		UserInterface.System.PopupMachine.Spawn(popup);
	}

	public void Jiggle()
	{
		anim.SetBool ("Jiggle", true);
		_jiggling = true;
		indicatorObj.SetActive(true);
	}

	public void StopJiggling()
	{
		// StopJiggling does nothing unless Jiggle ran; the flag is never reset, so later calls
		// still reset the animation.
		if (!_jiggling)
		{
			return;
		}
		anim.SetBool ("Jiggle", false);
		anim.SetTrigger ("Normal");
		transform.eulerAngles = Vector3.zero;
		indicatorObj.SetActive(false);
	}

	bool _jiggling = false;
}
