/*
 * Runs a store popup that lists three diamond packs and buys them through an external pay call.
 * BeginPopup hides the loading indicator, spawns the current timed deal if enabled, and fills the
 * list through SelectTab. Each spawned item calls Buy with its index. Buy records that index,
 * shows the loading indicator, registers BuyCallBack and schedules a 60-second fallback. Whichever
 * comes first, the payment result or the fallback, runs BuyCallBack, which shows a short-delay
 * result popup, credits diamonds on success and clears the pending state.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Purchasing;
using LANTAVAN.Localization;
using UnityEngine;
using UserInterface;
using UserInterface.System;

public class GlobalStoreControl : AnimatedPopupControl
{
	[SerializeField]
	[Header("Store Item Container")]
	private GameObject _storeContainer;

	[SerializeField]
	private GlobalStoreItem _storePrefab;

	[SerializeField]
	private Transform _storeParent;

	[SerializeField]
	[Header("Timed Deal")]
	private Transform _dealParent;

	[SerializeField]
	private bool _shouldSpawnTimedDeal;

	[Header("Pre-Game Booster Icons")]
	[SerializeField]
	private Sprite _fireworkIcon;

	[SerializeField]
	private Sprite _matchboxIcon;

	[SerializeField]
	private Sprite _multiIcon;

	[SerializeField]
	private Sprite _potIcon;

	[SerializeField]
	[Header("In-Game Booster Icons")]
	private Sprite _spatulaIcon;

	[SerializeField]
	private Sprite _airdropIcon;

	[SerializeField]
	private Sprite _swapIcon;

	[SerializeField]
	private Sprite _blowtorchIcon;

	[SerializeField]
	private Sprite _burnerIcon;

	[SerializeField]
	private GameObject _loading;

	[SerializeField]
	private Sprite[] _diamondIcon;

	private GroupedProduct _currentDeal;

	private List<GlobalStoreItem> _currentItems;

	/// <summary>
	/// The three arrays are parallel by index: index 1 means 50 diamonds at a price of 30, bought
	/// with the second product id.
	/// </summary>
	private int[] _diamonds = new int[3] { 10, 50, 100 };

	private int[] _prices = new int[3] { 6, 30, 60 };

	private string[] _productIds = new string[3] { "sd.currency.diamond.10", "sd.currency.diamond.50", "sd.currency.diamond.100" };

	private int _buyIndex = -1;

	public override void BeginPopup()
	{
		base.BeginPopup();
		_loading.SetActive(value: false);
		if (_shouldSpawnTimedDeal)
		{
			SpawnDeal();
		}
		SelectTab(0);
	}

	public void SelectTab(int tabIndex)
	{
		// Ignores tabIndex: any tab clears the current items and spawns the same three packs.
		ClearItems();
		SpawnTestProducts(3);
	}

	public void SelectLeftTab(int tabIndex)
	{
	}

	private void ClearItems()
	{
		if (_currentItems == null || _currentItems.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < _currentItems.Count; i++)
		{
			UnityEngine.Object.Destroy(_currentItems[i].gameObject);
		}
		_currentItems.Clear();
	}

	private void SpawnTestProducts(int amount)
	{
		if (_currentItems == null)
		{
			// amount must not exceed the three entries of the parallel arrays and of _diamondIcon.
			_currentItems = new List<GlobalStoreItem>(amount);
		}
		for (int i = 0; i < amount; i++)
		{
			// Each item gets its index i, which it passes back to Buy, plus text built from the
			// price and diamond count at that index.
			GlobalStoreItem globalStoreItem = GlobalStoreItem.Spawn(i, _diamondIcon[i], $"只需￥{_prices[i]}就能\n获得{_diamonds[i]}钻石!", _diamonds[i].ToString(), _storePrefab, _storeParent, Buy);
			if (!(globalStoreItem == null))
			{
				_currentItems.Add(globalStoreItem);
			}
		}
	}

	private void SpawnDeal()
	{
		if (_dealParent == null)
		{
			return;
		}
		// Only the first child is destroyed, removing a deal spawned by an earlier call before a
		// new one is added.
		if (_dealParent.childCount > 0)
		{
			UnityEngine.Object.Destroy(_dealParent.GetChild(0).gameObject);
		}
		GroupedProduct currentDeal = ProductList.GetCurrentDeal();
		if (currentDeal != null)
		{
			_currentDeal = currentDeal;
			GameObject iconObj = currentDeal.GetIconObj();
			if (!(iconObj == null))
			{
				GameObject obj = UnityEngine.Object.Instantiate(iconObj);
				RectTransform rectTransform = obj.transform as RectTransform;
				rectTransform.SetParent(_dealParent, worldPositionStays: false);
				DealPanel component = obj.GetComponent<DealPanel>();
				component.Init(currentDeal);
			}
		}
	}

	private void Buy(int index)
	{
		_loading.SetActive(value: true);
		_buyIndex = index;
		ChefSDK instance = ChefSDK.GetInstance();
		// The callback is registered before the pay request so that its result is routed to
		// BuyCallBack.
		instance.GetCallback().buyCallBack = BuyCallBack;
		instance.fenrenixPay("ChefId" + _productIds[index], FenreNixSocialNetwork.GetAreaID(), _productIds[index], string.Empty);
		// If no result arrives within 60 seconds, ResetBuy reports a failure with the localized
		// timeout message.
		Invoke("ResetBuy", 60f);
	}

	private void ResetBuy()
	{
		BuyCallBack(-1, LocalizationMediator.Localize("connectingTimeOut"), null);
	}

	private void BuyCallBack(int resultCode, string resultMsg, NameValueCollection data)
	{
		// Result code 0 means success; the timeout path reports -1.
		if (resultCode == 0)
		{
			PopupMachine.Spawn(new GenericPopup("userInfoTip", $"恭喜获得{_diamonds[_buyIndex]}钻石", GenericPopup.CloseTrigger.ShortDelay), true);
			Bank.CreditCurrency(Currency.Premium, _diamonds[_buyIndex]);
		}
		else
		{
			PopupMachine.Spawn(new GenericPopup("userInfoTip", "购买失败：" + resultMsg, GenericPopup.CloseTrigger.ShortDelay), true);
		}
		// CancelInvoke stops every pending Invoke on this component, including ResetBuy, so a real
		// result is not followed by a timeout report.
		base.CancelInvoke();
		_buyIndex = -1;
		_loading.SetActive(value: false);
	}
}
