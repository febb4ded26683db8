/*
 * Shows one achievement row: a localized description, a progress bar, and either a claim button or
 * a disabled button. It also handles claiming the row's rewards. SetInfo must run before
 * TapReward, because TapReward reads the stored data and callback. Chapter achievements are
 * measured against completed chapters and a fixed level count per region, while the others use
 * AchievementAssistant progress toward the Completed target. After a claim, or when the reward was
 * already taken, the callback given to SetInfo is invoked.
 */
using System;
using LANTAVAN;
using LANTAVAN.Server;
using UnityEngine;
using UnityEngine.UI;

public class AchievementSlide : UiToggleSlide
{
	[SerializeField]
	private Text _desc;
	
	[SerializeField]
	private Slider _slider;
	[SerializeField]
	private Image _sliderImage;
	[SerializeField]
	private Text _barText;
	
	[SerializeField]
	private GameObject RewardButton;
	[SerializeField]
	private GameObject DisableButton;

	private AchievementData _data;
	private Action _callback;
	
	public void SetInfo(AchievementData data, Action callback)
	{
		_data = data;
		// Progress is capped at the target so the bar and text never go past it; e.g. progress 15
		// on a target of 10 shows 10/10 and counts as got.
		int progress = Mathf.Min(AchievementAssistant.GetProgress(_data.Type), _data.Completed);
		bool gotIt = progress >= data.Completed;

		if(_data.Type == AchievementTypeE.Chapter)
		{
			_desc.text = string.Format(LANTAVAN.Localization.LocalizationMediator.Localize(_data.Desc), LANTAVAN.Localization.LocalizationMediator.Localize(ChapterMediator.GetChapterName(_data.Completed)));

			// The chapter case replaces gotIt: the completed chapter count must be strictly
			// greater than Completed. The bar is then either full or the capped progress out of
			// LEVELS_PER_REGION.
			gotIt = ChapterMediator.GetCompletedChapters() > data.Completed;
			_sliderImage.enabled = gotIt;
			_slider.value = (float)(gotIt ? Constants.LEVELS_PER_REGION : progress) / Constants.LEVELS_PER_REGION;
			_barText.text = (gotIt ? Constants.LEVELS_PER_REGION : progress).ToString() + "/" + Constants.LEVELS_PER_REGION.ToString();
		}
		else
		{
			_desc.text = string.Format(LANTAVAN.Localization.LocalizationMediator.Localize(_data.Desc), _data.Completed.ToString());

			_sliderImage.enabled = progress > 0;
			_slider.value = (float)progress / (float)_data.Completed;
			_barText.text = progress.ToString() + "/" + _data.Completed.ToString();
		}

		RewardButton.SetActive(gotIt);
		DisableButton.SetActive(!gotIt);
		_callback = callback;
	}

	public void TapReward()
	{
		// If the reward was already claimed, granting is skipped and only the owner's refresh
		// runs.
		if(AchievementAssistant.IsGot(_data.ID))
		{
			if (_callback != null) {
				_callback();
			}

			return;
		}

		// Diamond achievements need the server send to succeed first; if it fails, an error popup
		// shows and nothing is marked or granted.
		if(_data.IsDiamond)
		{
			if(!BraleTix.Net.NetManager.Instance.SendAchievement(_data.ID))
			{
				UserInterface.System.PopupMachine.Spawn(new GenericPopup("userInfoTip", "ServerError", CloseTrigger.ShortDelay), true);
				return;
			}
		}

		AchievementAssistant.GotReward(_data.ID);

		string str = string.Empty;
		// Rewards is read as key and amount pairs: even indexes hold the key and the next index
		// its count, so odd indexes are skipped; e.g. {"coin","100"} credits 100 standard
		// currency.
		for(int i = 0; i < _data.Rewards.Length; i++)
		{
			if(i % 2 != 0)
			{
				continue;
			}

			// A separator goes before every entry after the first to build the summary text.
			if(!string.IsNullOrEmpty(str))
			{
				str += "，";
			}
			switch(_data.Rewards[i])
			{
				case "coin":
				Purchasing.Bank.CreditCurrency(Purchasing.Currency.Standard, int.Parse(_data.Rewards[i + 1]));
				str += string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("productStandard"), string.Empty) + "*" + _data.Rewards[i + 1];
				break;
				
				case "diamond":
				// In this method, the diamond branch only adds to the summary text.
				str += string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("productDiamond"), string.Empty) + "*" + _data.Rewards[i + 1];
				break;
				
				default:
				// Any other key must parse as a BoosterType name, or Enum.Parse throws; its amount
				// is added to the virtual goods.
				GameStateAssistant.UpdateVirtualGoods((BoosterType)Enum.Parse(typeof(BoosterType), _data.Rewards[i]), int.Parse(_data.Rewards[i + 1]), null);
				str += string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("product" + _data.Rewards[i]), string.Empty) + "*" + _data.Rewards[i + 1];
				break;
			}
		}

		UserInterface.System.PopupMachine.Spawn(new GenericPopup("userInfoTip", string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("achievementGot"), str), CloseTrigger.ShortDelay), true);

		if(_callback != null)
		{
			_callback();
		}
	}
}
