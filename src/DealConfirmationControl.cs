/*
 * Shows a deal's name and price and, on confirm, buys it through Store.Purchase with the product's
 * default currency. Show must run first, since TapConfirm does nothing while _product is null.
 * Success hides the panel and raises OnDealPurchased; CantAfford leaves the panel open and opens
 * the global store; any other result hides it and shows the receipt's error.
 */
using System;
using Purchasing;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

/// <summary>
/// Asks the player to confirm a deal, then buys it through the Store. OnDealPurchased tells the
/// screens showing deals that this one is bought, so they show the next.
/// </summary>
public class DealConfirmationControl : MonoBehaviour
{
	public static event Action OnDealPurchased;

	[SerializeField] private Text _bodyText;
	[SerializeField] private GameObject _buyingObj;

	private GroupedProduct _product;
	/// <summary>
	/// True from confirm until the purchase callback runs, so repeated taps start no second
	/// purchase.
	/// </summary>
	private bool _buying;

	public void Show(GroupedProduct product)
	{
		_product = product;
		_buying = false;
		if (_bodyText != null)
		{
			_bodyText.text = string.Format("{0} - ￥{1}", product.GetDisplayName(), product.LocalisedPrice);
		}
		if (_buyingObj != null)
		{
			_buyingObj.SetActive(false);
		}
		gameObject.SetActive(true);
	}

	public void TapConfirm()
	{
		if (_product == null || _buying)
		{
			return;
		}
		_buying = true;
		if (_buyingObj != null)
		{
			_buyingObj.SetActive(true);
		}

		Store.Purchase(_product, _product.GetDefaultCurrency(), delegate(PurchaseResult result, Receipt receipt)
		{
			_buying = false;
			// The callback can arrive after this object is destroyed; Unity's == then reports it
			// as null, and the UI is left untouched.
			if (this == null)
			{
				return;
			}
			if (_buyingObj != null)
			{
				_buyingObj.SetActive(false);
			}
			if (result == PurchaseResult.Succeeded)
			{
				gameObject.SetActive(false);
				if (OnDealPurchased != null)
				{
					OnDealPurchased();
				}
			}
			else if (result == PurchaseResult.CantAfford)
			{
				PopupMachine.Spawn(new GlobalStorePopup(), true);
			}
			else
			{
				gameObject.SetActive(false);
				PopupMachine.Spawn(new GenericPopup("userInfoTip", "购买失败：" + receipt.error, GenericPopup.CloseTrigger.ShortDelay), true);
			}
		});
	}

	public void TapCancel()
	{
		_buying = false;
		gameObject.SetActive(false);
	}
}
