using System;
using Purchasing;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel of one deal (the deal's own prefab, shown in the store and on the leaderboard): its
/// name, price and time left. Tapping it asks for confirmation before buying.
/// </summary>
public class DealPanel : MonoBehaviour
{
	[SerializeField] private Text _nameText;
	[SerializeField] private Text _priceText;
	[SerializeField] private Text _timeText;
	[SerializeField] private DealConfirmationControl _confirmation;

	private GroupedProduct _product;

	public void Init(GroupedProduct product)
	{
		_product = product;
		if (_nameText != null)
		{
			_nameText.text = product.GetDisplayName();
		}
		if (_priceText != null)
		{
			_priceText.text = "￥" + product.LocalisedPrice;
		}
		if (_confirmation != null)
		{
			_confirmation.gameObject.SetActive(false);
		}
		UpdateTime();
	}

	private void Update()
	{
		UpdateTime();
	}

	private void UpdateTime()
	{
		if (_timeText == null || _product == null || !_product.ShowOnce())
		{
			return;
		}
		TimeSpan left = _product.ExpirationDate - BraleTix.Net.NetManager.Instance.ServerTimeUTC;
		if (left < TimeSpan.Zero)
		{
			left = TimeSpan.Zero;
		}
		_timeText.text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
	}

	public void TapDeal()
	{
		if (_product == null || _confirmation == null)
		{
			return;
		}
		_confirmation.Show(_product);
	}
}
