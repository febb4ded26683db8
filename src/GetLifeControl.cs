/*
 * Shows the player's lives status and the ways to get more. BeginPopup picks the title by whether
 * any lives or unlimited lives remain. It also overrides the sorting of the currency bar's lives
 * display and turns off its raycasting, looks up the refill and unlimited products, and fills
 * their premium prices. Update refreshes the timer about every 0.95 seconds, and
 * ClosePostAnimation undoes the currency bar overrides. Taps either start store purchases that
 * close the popup on success, toggle notifications, or open a lives request popup.
 */
using System;
using Purchasing;
using LANTAVAN.Localization;
using LANTAVAN.Server;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.Overlays;
using UserInterface.System;

public class GetLifeControl : AnimatedPopupControl
{
	private const float _TICK_EVERY = 0.95f;

	[Header("Info Texts")]
	[SerializeField]
	private Text _titleText;

	[SerializeField]
	private Text _timerText;

	[SerializeField]
	private Text _timerHeaderText;

	[SerializeField]
	private Text _lifeRefillAmount;

	[Header("Price Texts")]
	[SerializeField]
	private Text _refillPriceText;

	[SerializeField]
	private Text _unlimitedPriceText;

	[SerializeField]
	[Header("Notification Slider")]
	private Animator _notificationSliderAnim;

	[SerializeField]
	[Header("Infinite Lives Gauge")]
	private UnityEngine.UI.Image _gauge;

	[SerializeField]
	private GameObject _gaugeObject;

	[Header("Refill Slide")]
	[SerializeField]
	private GameObject _refillLivesSlide;

	private float _ticker;

	private StoreProduct refillProduct;

	private StoreProduct unlimitedProduct;

	public override void BeginPopup()
	{
		base.BeginPopup();
		bool hasLives = LifeTracker.Instance.Life > 0 || LifeTracker.Instance.UnlimitedLives();
		_titleText.text = LocalizationMediator.Localize(hasLives ? "getLifeTitle" : "getLifeTitleNone");
		// Resetting the ticker and refreshing at once makes the timer correct on the first frame
		// rather than after the first interval.
		_ticker = 0f;
		InitSlider();
		UpdateLifeTimer();
		SetNotificationSlider(UserAssistant.IsNotificationOn);
		CurrencyBar.Instance.OverrideSorting(CurrencyBar.DisplayType.Lives, shouldOverride: true);
		CurrencyBar.Instance.OverrideRaycasting(CurrencyBar.DisplayType.Lives, isCastable: false);
		refillProduct = ProductList.GetProduct<StoreProduct>("hb.lives.refill");
		unlimitedProduct = ProductList.GetProduct<StoreProduct>("hb.lives.infinite.6");
		if (refillProduct != null)
		{
			// The refill's premium price is set to 20 before it is read, so the label shows 20
			// whatever price the product had before.
			refillProduct.SetPrice(Currency.Premium, 20);
			_refillPriceText.text = refillProduct.GetPrice(Currency.Premium);
		}
		if (unlimitedProduct != null)
		{
			_unlimitedPriceText.text = unlimitedProduct.GetPrice(Currency.Premium);
		}
	}

	public override void ClosePostAnimation()
	{
		base.ClosePostAnimation();
		// Reverses the two currency bar overrides from BeginPopup once the close animation
		// finishes.
		CurrencyBar.Instance.OverrideSorting(CurrencyBar.DisplayType.Lives, shouldOverride: false);
		CurrencyBar.Instance.OverrideRaycasting(CurrencyBar.DisplayType.Lives, isCastable: true);
	}

	private void InitSlider()
	{
	}

	private void Update()
	{
		_ticker += Time.deltaTime;
		// Fires once at least 0.95 seconds have accumulated; the ticker resets to zero, so any
		// excess time is dropped rather than carried over.
		if (!(_ticker < 0.95f))
		{
			_ticker = 0f;
			UpdateLifeTimer();
		}
	}

	private void UpdateLifeTimer()
	{
		TimeSpan timeSpan = LifeTracker.Instance.GetRemaining();
		_timerHeaderText.text = LocalizationMediator.Localize(LifeTracker.Instance.UnlimitedLives() ? "getLifeTimeUnlimited" : "getLifeTimeHeader");
		if (LifeTracker.Instance.UnlimitedLives())
		{
			string timerText;
			// With an hour or more left, hours are rounded up, so 1 h 10 min shows 2 in the
			// localized hours format; below an hour it shows minutes and seconds, e.g. 05:07.
			if (timeSpan >= TimeSpan.FromHours(1.0))
			{
				int hours = (int)Math.Ceiling(timeSpan.TotalHours);
				timerText = string.Format(LocalizationMediator.Localize("getLifeTimeHours"), hours);
			}
			else
			{
				timerText = $"{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
			}
			_timerText.text = timerText;
		}
		else
		{
			// TimeSpan.Minutes excludes whole hours, so this mm:ss form shows only the part below
			// an hour; the refill amount always reads +1.
			_timerText.text = (LifeTracker.Instance.IsFullLives() ? LocalizationMediator.Localize("getLifeTimeFull") : $"{timeSpan.Minutes:00}:{timeSpan.Seconds:00}");
			_lifeRefillAmount.text = $"+{1}";
		}
	}

	private void SetNotificationSlider(bool isOn)
	{
		// Stores the setting first, then drives the animator's On parameter so the slider matches
		// it.
		UserAssistant.IsNotificationOn = isOn;
		_notificationSliderAnim.SetBool("On", isOn);
	}

	public void TapNotification()
	{
		SetNotificationSlider(!UserAssistant.IsNotificationOn);
	}

	public void TapRefill()
	{
		// With lives already at the maximum, a self-closing tip popup is shown instead of starting
		// a purchase.
		if (LifeTracker.Instance.Life >= LifeTracker.MaxLives)
		{
			PopupMachine.Spawn(new GenericPopup("userInfoTip", "livesNotificationTitle", GenericPopup.CloseTrigger.ShortDelay), true);
		}
		else if (!(refillProduct == null))
		{
			Store.Purchase(refillProduct, delegate(PurchaseResult result, Receipt receipt)
			{
				// Only a successful purchase closes the popup; any other result leaves it open.
				if (result == PurchaseResult.Succeeded)
				{
					Close();
				}
			});
		}
	}

	public void TapUnlimited()
	{
		if (!(unlimitedProduct == null))
		{
			Store.Purchase(unlimitedProduct, delegate(PurchaseResult result, Receipt receipt)
			{
				if (result == PurchaseResult.Succeeded)
				{
					Close();
				}
			});
		}
	}

	public void TapAskFriends()
	{
		AnalyticsMediator.FireEvent($"Social:AskForLivesPressed:Bot");
		PopupMachine.Spawn(new SendLifeRequestPopup(), true);
	}
}
