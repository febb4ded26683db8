using System;
using LANTAVAN.Server;
using Purchasing;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pays the reward of the target reached as soon as it opens, once: the event has already moved
/// on to its next target, so this popup is the only payment. The layout lists one reward per
/// target.
/// </summary>
public class EventRewardControl : AnimatedPopupControl
{
	[Serializable]
	public class Reward
	{
		public int coins;
		public BoosterType booster;
		public int boosterAmount;
	}

	[SerializeField] private Reward[] _rewards = new Reward[0];
	[SerializeField] private Text _rewardText;

	private bool _paid;

	public override void BeginPopup()
	{
		base.BeginPopup();

		EventRewardPopup popup = GetPopup<EventRewardPopup>();
		if (popup == null || _rewards.Length == 0)
		{
			return;
		}

		Pay(_rewards[Mathf.Clamp(popup.RewardIndex, 0, _rewards.Length - 1)]);
	}

	private void Pay(Reward reward)
	{
		if (_paid)
		{
			return;
		}
		_paid = true;

		if (reward.coins > 0)
		{
			Bank.CreditCurrency(Currency.Standard, reward.coins);
			AnalyticsMediator.FireReceivcedCurrency(Currency.Standard.ToString(), reward.coins, string.Empty, "EventReward");
		}
		if (reward.boosterAmount > 0)
		{
			GameStateAssistant.UpdateVirtualGoods(reward.booster, reward.boosterAmount);
		}
		UserAssistant.Save();

		if (_rewardText != null)
		{
			_rewardText.text = reward.boosterAmount > 0
				? string.Format("{0} + {1} x{2}", reward.coins, reward.booster, reward.boosterAmount)
				: reward.coins.ToString();
		}
	}

	public void TapCollect()
	{
		Close();
	}
}
