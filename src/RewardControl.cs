/*
 * Drives the reward popup UI. BeginPopup instantiates the RewardItem prefab named by the
 * RewardPopup under spawnPos, sets it up with the amount and picks the subtext. OnOpen runs the
 * popup's callback and sets _opened; only after that does a click or Escape close the popup.
 * Closing fires the Away trigger on each assigned animator.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LANTAVAN.Localization;

public class RewardControl : AnimatedPopupControl {

	public Transform spawnPos;
	private Action _onOpen;
	private bool _opened = false;
	public GameObject _tapToCont;

	public Animator[] _animators;

	public Text subtext;

	public override void BeginPopup () {
		base.BeginPopup ();

		RewardPopup popup = GetPopup<RewardPopup>();
		if (popup == null)
			return;

		RewardItem item = Instantiate<RewardItem>(Resources.Load<RewardItem>(popup.SpawnName));
		item.transform.SetParent(spawnPos, false);
		item.SetUp(popup.Amount);

		_onOpen = popup.OnOpen;

		AudioController.Instance.PlaySound("LidOpeningReward");


        // Set layer for reward items explicitly. If not the layer is set automatically to 0 (UI2D) and will not render
        Transform[] transforms = item.GetComponentsInChildren<Transform>(true);
        // Includes inactive children, so parts shown later also render.
        for(int i = 0; i < transforms.Length; ++i)
            transforms[i].gameObject.layer =  5;

        // An explicit subtext key wins; otherwise ShowUnlocked chooses between the unlock text and
        // the standard reward text.
        if(string.IsNullOrEmpty(popup.SubtextKey)) {

            subtext.text = popup.ShowUnlocked ? LocalizationMediator.Localize("rewardUnlockText") : LocalizationMediator.Localize("rewardSubtext");
        } else {

            subtext.text = LocalizationMediator.Localize(popup.SubtextKey);    
        }
    }

	void Update() {
		if(_opened && Input.GetMouseButtonDown(0)) {
			// Cleared before Close, so a second click or Escape cannot close it twice.
			_opened = false;
			Close();
		}
	}

	public override void Escape () {
		if(_opened) {
			_opened = false;
			Close();
		}
	}

	public void OnOpen() {
		if(_onOpen != null)
			_onOpen();

		_opened = true;
		_tapToCont.SetActive (true);
	}

	public override void Close () {
		base.Close ();

		for (int i = 0; i < _animators.Length; i++) {
			// Unassigned animator slots are skipped.
			if ( _animators [i] == null )
				continue;

			_animators [i].SetTrigger ("Away");
		}
	}
}
