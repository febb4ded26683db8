/*
 * Drives one level tile on the level map. Setting LevelIndex, directly or through Init, loads that
 * level's prefab and refreshes the number, stars, locked state and hard or quest backing. For the
 * next level to play, it also adds a focus pulse and a tap hint. The landing state's FromIndex
 * picks the animations: the tile with that index plays the entry stamp with star sounds, and if
 * the focused tile comes right after it, the hint waits for the stamp. Update hides the pulse
 * while any popup is open, and friend avatars come from a map of levels to friends that
 * LandingContentTiler holds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;
using UserInterface.Popups;
using Mediators;
using LANTAVAN.Localization;

namespace UserInterface.States
{
	public class LevelButton : UiControl
	{
		public int LevelIndex
		{
			get { return _levelIndex; }
			// Each set reruns UpdateIndex, which first clears focus objects left from the previous
			// index, so a tile can be reassigned.
			set
			{
				_levelIndex = value;
				_levelPrefab = MatchMediator.GetLevelPrefab(_levelIndex);
				UpdateIndex();
			}
		}

		public void OpenLevel()
		{
			// Taps while the map is scrolling are ignored so that a drag doesn't open a level.
			if (LandingContentTiler.IsScrolling()) return;
			PopupMachine.Spawn(new StartLevelPopup(_levelIndex));
		}

		public void Init(int index)
		{
			LevelIndex = index;
		}

		private void UpdateIndex()
		{
			RefreshFocus();
			if (_displayIndex != null)
			{
				// Indices are zero-based, so index 0 is shown as 1.
				_displayIndex.text = (_levelIndex + 1).ToString();
			}
			_isHard = _levelPrefab.profile.isHardLevel;
			_isQuest = MatchMediator.IsQuestLevel(_levelIndex);
			SetStars(ProgressionMediator.GetLevelStars(_levelIndex));
			// With 5 levels completed, indices 0 to 5 are unlocked, and index 5, the next to play,
			// gets focus below.
			SetLocked(ProgressionMediator.GetCompletedLevels() < _levelIndex);

			if (ProgressionMediator.GetCompletedLevels() == _levelIndex)
			{
				SetAsFocused();
			}

			// Only the focused level and later ones show a backing, with quest taking priority
			// over hard; completed levels show neither.
			if (ProgressionMediator.GetCompletedLevels() <= _levelIndex)
			{
				_hardBacking.SetActive(_isHard && !_isQuest);
				_questBacking.SetActive(_isQuest);
			}
			else
			{
				_hardBacking.SetActive(false);
				_questBacking.SetActive(false);
			}
			ShouldPlayEnter();
		}

		private void RefreshFocus()
		{
			if (_pulseObj)
				Destroy (_pulseObj);
			if (_tapTipObj)
			{
				// The hint made in SetAsFocused sits under a separate TapHandParent object beside
				// the tile, which is destroyed as well; the hint made after the stamp is a direct
				// child.
				if (_tapTipObj.transform.parent != transform)
					Destroy (_tapTipObj.transform.parent.gameObject);
				Destroy (_tapTipObj);
			}
			_animator.SetBool ("Tip", false);
		}

		//Checks to see if the progress screen is to play entry anims
		private void ShouldPlayEnter()
		{
			LandingState state = StateMachine.State as LandingState;
			if (state == null) return;
			if (state.FromIndex == _levelIndex)
			{
				PlayEntry();
			}
		}

		private void Update()
		{
			if (_pulseObj == null) return;
			// SetActive is called only when the popup state changes, not every frame.
			if (_pulseObj.activeSelf && PopupMachine.IsPopupActive)
			{
				_pulseObj.SetActive(false);
			}
			else if (!_pulseObj.activeSelf && !PopupMachine.IsPopupActive)
			{
				_pulseObj.SetActive(true);
			}

		}
		private void SetAsFocused()
		{
			LandingState state = StateMachine.State as LandingState;
			if (state == null) return;
			// When returning from the level just before this one, the tip animation starts now but
			// the pulse and hint wait in SetFocusFromStamp. Index 0 never takes this path.
			if (state.FromIndex == _levelIndex - 1 && _levelIndex > 0)
			{
				_animator.SetBool("Tip", true);
				StartCoroutine(SetFocusFromStamp());
			}
			else
			{
				_pulseObj = Instantiate(_pulse) as GameObject;
				_pulseObj.transform.SetParent(transform, false);

				// The hint's parent joins the tile's parent but ignores layout, so the layout
				// group doesn't place it; TrackPosition is given this tile as the transform to
				// follow.
				var pos = new GameObject ("TapHandParent");
				var layout = pos.AddComponent<LayoutElement>();
				layout.ignoreLayout = true;
				var track = pos.AddComponent<TrackPosition>();
				track.tracking = transform;
				pos.transform.SetParent (transform.parent, false);
				pos.transform.position = transform.position;

				_tapTipObj = Instantiate(_tapTip) as GameObject;
				_tapTipObj.transform.SetParent(pos.transform, false);
					
				_animator.SetBool ("Tip", true);
			}
		}

		private IEnumerator SetFocusFromStamp()
		{
			yield return new WaitForSeconds(_stampWaitTime);
			AudioController.Instance.PlaySound("FirstTimeSquareUnlocks", 1f, false, 0.1f, 0, 1, false);
			_pulseObj = Instantiate(_pulse) as GameObject;
			_pulseObj.transform.SetParent(transform, false);
			_tapTipObj = Instantiate(_tapTip) as GameObject;
			_tapTipObj.transform.SetParent(transform, false);
		}

		private void SetStars(int stars)
		{
			for(int i = 0; i < _stars.Length; i++)
			{
				// Star i shows when more than i stars were earned, so 2 stars show stars 0 and 1.
				_stars[i].gameObject.SetActive(stars > i);
			}
		}

		private void SetLocked(bool isLocked)
		{
			_animator.SetBool("Locked", isLocked);
			_button.interactable = !isLocked;
			// Hard and quest levels keep their own number colour whether locked or not.
			if (_isHard || _isQuest)
			{
				_displayIndex.color = _isQuest ? _questColor : _hardColor;
				return;
			}
			_displayIndex.color = isLocked ? _lockedColor : _unlockedColor;
		}

		private void PlayEntry()
		{
			_animator.SetTrigger("Enter");
			StartCoroutine(MapStampSounds(ProgressionMediator.GetLevelStars(_levelIndex)));
		}

		public void OverlayFriend(SocialPlayer friend)
		{
			_friendAvatar.SetActive(true);
			FriendMediator.RetrieveProfilePicture(friend.User, (result, texture) =>
			{
				// this == null catches a tile destroyed before the picture arrives.
				if (!result.Succeeded || this == null || gameObject == null || texture == null) return;
				_friendPic.sprite = SpriteTools.SpriteFromTexture(texture);
				_friendPic.enabled = true;
			});
		}

		private IEnumerator MapStampSounds(int stars)
		{
			// The stamp plays at 0.13 s and each earned star 0.2 s after the previous sound, so
			// three stars end at 0.73 s.
			yield return new WaitForSeconds(.13f);
			AudioController.Instance.PlaySound("stamp", 1f, false, 0.1f, 0, 1, false);
			if (stars >= 1)
			{
				yield return new WaitForSeconds(.2f);
				AudioController.Instance.PlaySound("Game_OneStar", 1f, false, 0.1f, 0, 1, false);
			}
			if (stars >= 2)
			{
				yield return new WaitForSeconds(.2f);
				AudioController.Instance.PlaySound("Game_TwoStar", 1f, false, 0.1f, 0, 1, false);
			}
			if (stars >= 3)
			{
				yield return new WaitForSeconds(.2f);
				AudioController.Instance.PlaySound("Game_ThreeStar", 1f, false, 0.1f, 0, 1, false);
			}
		}

		public void CheckForOverlay()
		{
			// Tiles without a friend entry hide any avatar left from an earlier index.
			if (LandingContentTiler.levelsWithFriends.ContainsKey(_levelIndex))
			{
				OverlayFriend(LandingContentTiler.levelsWithFriends[_levelIndex]);
			}
			else if (_friendAvatar.activeSelf)
			{
				_friendAvatar.SetActive(false);
			}
		}

		[SerializeField]
		private Animator _animator;
		[SerializeField]
		private Text _displayIndex;
		[SerializeField]
		private Color _unlockedColor;
		[SerializeField]
		private Color _lockedColor;
		[SerializeField]
		private Color _hardColor;
		[SerializeField]
		private Color _questColor;
		[SerializeField]
		private GameObject _stamp;
		[SerializeField]
		private Image[] _stars;
		[SerializeField]
		private Button _button;
		[SerializeField]
		private GameObject _pulse;
		[SerializeField]
		private GameObject _tapTip;
		[SerializeField]
		private GameObject _hardBacking;
		[SerializeField]
		private GameObject _questBacking;
		/// <summary>
		/// Delay in seconds between the entry stamp and the focus pulse and hint.
		/// </summary>
		[SerializeField]
		private float _stampWaitTime;
		/// <summary>
		/// Runtime instances that RefreshFocus destroys before each refresh.
		/// </summary>
		private GameObject _pulseObj;
		private GameObject _tapTipObj;
		private LevelPrefab _levelPrefab;

		[SerializeField]
		private GameObject _friendAvatar;
		[SerializeField]
		private Image _friendPic;
		private int _levelIndex;
		private bool _isHard;
		private bool _isQuest;
	}
}
