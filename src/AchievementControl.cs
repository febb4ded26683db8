/*
 * Drives a two-tab popup. Tab 0 fills a scroller with one slide per non-null entry in
 * AchievementManager.ShowAchievements. Tab 1 shows the chef title name, the earned stars, a score
 * bar and one ChefTitleSlide per group of Illustrateds entries. BeginPopup opens on tab 0, and the
 * two holders are toggled so only the selected tab's content is active. Each achievement slide
 * gets RefreshAchievementInfo as its callback, so claiming a reward rebuilds the whole list from
 * the manager's current state.
 */
using UnityEngine;
using UnityEngine.UI;
using LANTAVAN.Localization;
using UserInterface.System;
using LANTAVAN.AssetLibrary;
using LANTAVAN.Server;

public class AchievementControl : AnimatedPopupControl
{
	[SerializeField]
	private GameObject _holderAchievement;
	[SerializeField]
	private GameObject _holderChefTitle;

	[Header("Achievement")]
	[SerializeField]
	private UiScroller _scrollerAchievement;
	[SerializeField]
	private AchievementSlide _slideAchievement;

	[Header("Chef Title")]
	[SerializeField]
	private Text _nameChefTitle;
	[SerializeField]
	private Image[] _starsChefTitle;
	[SerializeField]
	private Slider _barChefTitle;
	[SerializeField]
	private Image _barImageChefTitle;
	[SerializeField]
	private Text _barTextChefTitle;
	[SerializeField]
	private UiScroller _scrollerChefTitle;
	[SerializeField]
	private ChefTitleSlide _slideChefTitle;

	private void RefreshAchievementInfo()
	{
		_holderAchievement.SetActive(true);
		_holderChefTitle.SetActive(false);

		// Clears the old slides before spawning, so repeated refreshes (including those triggered
		// from slide callbacks) do not pile up slides.
		_scrollerAchievement.ClearSlides();
		for (int i = 0; i < AchievementManager.ShowAchievements.Count; i++) 
		{
			if(AchievementManager.ShowAchievements[i] == null)
			{
				continue;
			}
			
			AchievementSlide slide = _scrollerAchievement.SpawnSlide<AchievementSlide>(_slideAchievement);
			// The name uses the source index i, so skipped null entries leave gaps in the
			// numbering.
			slide.gameObject.name = "item" + i;
			slide.SetInfo(AchievementManager.ShowAchievements[i], RefreshAchievementInfo);
		}
	}

	private void RefreshChefTitle()
	{
		_holderAchievement.SetActive(false);
		_holderChefTitle.SetActive(true);

		_nameChefTitle.text = LocalizationMediator.Localize(AchievementManager.ChefTitleName);
		// Stars start counting at level 2: star i turns on when level - 2 >= i, so level 4 turns
		// on stars 0, 1 and 2, and levels 0 and 1 turn on none.
		if(AchievementManager.ChefTitleLevel >= 2)
		{
			for(int i=0; i < _starsChefTitle.Length; ++i)
			{
				if(AchievementManager.ChefTitleLevel - 2 >= i)
				{
					_starsChefTitle[i].gameObject.SetActive(true);
				}	
			}
		}

		// The bar target is the max score for the current level, falling back to the last entry
		// once the level reaches the array length; e.g. with 5 entries, level 7 uses entry 4.
		int starMax = AchievementManager.ChefTitleLevel >= AchievementManager.ChefTitleMaxScores.Length ? 
					AchievementManager.ChefTitleMaxScores[AchievementManager.ChefTitleMaxScores.Length-1] : 
					AchievementManager.ChefTitleMaxScores[AchievementManager.ChefTitleLevel];
		// The score is capped at the target so the bar never overfills; e.g. a score of 1200
		// against 1000 shows 1000/1000 and a full bar.
		int star = Mathf.Min(AchievementManager.AllTitleScore, starMax);
		_barImageChefTitle.enabled = star > 0;
		_barChefTitle.value = (float)star / (float)starMax;
		_barTextChefTitle.text = star.ToString() + "/" + starMax.ToString();

		_scrollerChefTitle.ClearSlides();
		// spawn slide
		for (int i = 0; i < AchievementManager.Illustrateds.Count/AchievementManager.LevelAndStarLen; ++i) 
		{
			// The loop makes one slide per full group of LevelAndStarLen consecutive Illustrateds
			// entries; integer division drops a trailing partial group.
			ChefTitleSlide slide = _scrollerChefTitle.SpawnSlide<ChefTitleSlide>(_slideChefTitle);
			slide.gameObject.name = "item" + i;
			slide.SetInfo(i);
		}
	}

	public override void BeginPopup()
	{
		base.BeginPopup();
		TabSelect(0);
	}

	private void OnDestroy()
	{
	}

	/// <summary>
	/// Indexes other than 0 and 1 do nothing and leave the current tab shown.
	/// </summary>
	public void TabSelect(int index)
	{
		if(index == 0)
		{
			RefreshAchievementInfo();
		}
		else if(index == 1)
		{
			RefreshChefTitle();
		}
	}
}
