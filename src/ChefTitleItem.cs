/*
 * Shows one chef title entry: icon, localized name, stars, and one of three states (got, challenge
 * or locked). Tapping challenge opens a start popup for that entry's level.
 */
using LANTAVAN.AssetLibrary;
using LANTAVAN.Localization;
using LANTAVAN.Server;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.Popups;
using UserInterface.System;

public class ChefTitleItem : MonoBehaviour
{
	[SerializeField]
	private Image _icon;

	[SerializeField]
	private Text _nameText;
	
	[SerializeField]
	private Image[] _stars;

	[SerializeField]
	private GameObject _got;
	[SerializeField]
	private GameObject _challenge;
	[SerializeField]
	private GameObject _lock;
	
	private int _level;

	public void SetInfo(int level, string icon, string name, int star, int completerdScores)
	{
		_level = level;

		_icon.sprite = AssetLibraryAssistant.Load<Sprite>(icon);
		_nameText.text = LocalizationMediator.Localize(name);

		// Turns on the first star images; e.g. star 2 activates images 0 and 1.
		for(int i=0; i < _stars.Length; ++i)
        {
            if(star > i)
            {
				_stars[i].gameObject.SetActive(true);
            }	
        }

		// The state comes from the stored score for level - 1. No score shows the lock, a score at
		// or above completerdScores shows got, and anything lower shows challenge.
		if(GameStateAssistant.RetrieveUserScore(level-1) > 0)
		{
			if(GameStateAssistant.RetrieveUserScore(level-1) >= completerdScores)
			{
				_got.SetActive(true);
			}
			else
			{
				_challenge.SetActive(true);
			}
		}
		else
		{
			_lock.SetActive(true);
		}
	}

	public void TabChallenge()
	{
		// Passes level - 1, the same index used for the stored score lookup.
		PopupMachine.Spawn(new StartLevelPopup(_level-1), true);
	}
}
