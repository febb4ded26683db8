/*
 * Base class for restaurant products that can be bought, owned and placed in a restaurant. The
 * constructor can fill Value from the Standard price, and it takes a category code from the
 * product Id. GetState decides how a product is shown by running fixed checks in a set order:
 * ownership, then the virtual IsVisible, IsLocked and IsObscured that subclasses may override.
 * Apply records the purchase, registers the product with the tier mediator and reports an
 * analytics event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using LANTAVAN;
using LANTAVAN.AssetLibrary;
using LANTAVAN.Server;
using LANTAVAN.Utilities;
using LANTAVAN.Localization;
using Purchasing;

/// <summary>
/// Base restaurant product class that is inherited by RestaurantThemeProduct, RestaurantTableProduct and RestaurantWindowProduct
/// </summary>
public abstract class RestaurantProduct : DownloadableProduct
{

	public RestaurantProduct(string id, Dictionary<Currency, int> prices, int tier, string countryCode, int value) : base(id, string.Empty, true, prices)
	{
		Tier = tier;
		// A negative value, such as the -1 default of the subclasses, falls back to the Standard
		// price. If there is no Standard price, the negative value is kept.
		if(value < 0 && prices != null && prices.ContainsKey(Currency.Standard))
		{
			value = prices[Currency.Standard];
		}
		Value = value;
		CountryCode = countryCode;
		CatergoryCode = GetCategoryCode();
	}

    /// <summary>
    /// Spawns the product
    /// </summary>
    /// <param name="chunkObj">Reference to the chunk that the product is being spawned at</param>
    /// <param name="restState">The restaurant state that is currently being used</param>
    /// <param name="product">The theme product that tables and windows are built against</param>
    public abstract GameObject Spawn(RestaurantChunk chunkObj, int chunk, RestaurantBuilding.RestaurantData restState, RestaurantProduct product = null);

	public abstract bool OnDisplay();

	public string CountryCode
	{
		get;
		private set;
	}

	public string CatergoryCode
	{
		get;
		private set;
	}

	public int Value
	{
		get;
		private set;
	}

	public int Tier
	{
		get;
		private set;
	}

	public override string GetIconName()
	{
		return string.Format("{0}_Icon", Id);
	}


	public virtual bool IsEmpty()
	{
		return false;
	}

	public virtual string GetJsonCategoryData()
	{
		return string.Empty;
	}

	/// <summary>
	/// Takes the third dot-separated segment of Id, so "a.b.c.d" gives "c". An empty Id, or an Id
	/// with fewer than three segments, gives an empty string.
	/// </summary>
	private string GetCategoryCode()
	{
		if(string.IsNullOrEmpty(Id))
		{
			return string.Empty;
		}

		string[] split = Id.Split(new char[] { '.' });
		if(split.Length > 2)
		{
			return split[2];
		}

		return string.Empty;
	}

	public override void Apply()
	{
		WalletAssistant.AddDurablePurchase(Id);

		// The purchase is recorded in the wallet before the tier mediator sees the product.
		RestaurantTierMediator.AddProduct(this);
       AnalyticsMediator.RestaurantInteractionIndicator(Id);
	}

	public void PositionObject(GameObject spawnedObject, Transform newParent, bool useRotation = false)
	{
		spawnedObject.transform.SetParent(newParent);
		spawnedObject.transform.localPosition = Vector3.zero;
		if(useRotation)
		{
			// With useRotation, the parent's own local rotation is copied onto the child as its
			// local rotation. Otherwise the child is aligned with its parent.
			spawnedObject.transform.localRotation = newParent.localRotation;
		}
		else
		{
			spawnedObject.transform.localRotation = Quaternion.identity;
		}
	}

    public override Sprite GetIcon()
    {
        return AssetLibraryAssistant.Load<Sprite>(GetIconName());
    }

	public Sprite GetFlag()
	{
		if(string.IsNullOrEmpty(CountryCode))
		{
			return null;
		}

		return AssetLibraryAssistant.Load<Sprite>(string.Format("Flag_{0}", CountryCode));
	}

	public bool IsCelebProduct()
	{
		if(CelebrityHandler.SeenCelebProducts == null)
		{
			return false;
		}
		return CelebrityHandler.SeenCelebProducts.Contains(Id);
	}

	public Sprite GetCelebSprite()
	{
		if(IsCelebProduct() && CelebrityHandler.CelebIdProducts.ContainsKey(Id))
		{
			return AssetLibraryAssistant.Load<Sprite>("Patron_Celebrity_Icon_" + CelebrityHandler.CelebIdProducts[Id]);
		}

		return null;
	}

    public virtual Color GetSilhouette()
    {
        // Base silhouette colour, RGB 165/149/108 scaled into the 0–1 range. Theme and window
        // products keep this colour and only lower its alpha.
        return new Color(165 / 255f, 149 / 255f, 108 / 255f);
    }

	public virtual string UnlockInformation()
	{
		// MX products stay gated until 7 chapters are completed. IsVisible and IsLocked use the
		// same condition.
		if(CountryCode == "MX" && ChapterMediator.GetCompletedChapters() < 7)
		{
			return LocalizationMediator.Localize("mexicoUnlockMessage");
		}
		// The tier argument is one below this product's tier, so a tier 3 product passes 2,
		// together with the localized country and category names.
		return string.Format(LocalizationMediator.Localize("productTierUnlock"), Tier - 1, LocalizationMediator.Localize("product_" + CountryCode), LocalizationMediator.Localize("product_" + CatergoryCode));
	}

	protected virtual bool IsVisible()
	{
		bool hasAndroidAsset = AssetLibraryAssistant.AssetExists(GetIconName());
		if(!hasAndroidAsset)
		{
			return false;
		}
		bool comingInLaterChapters = ChapterMediator.ProductsToCome.Contains(Id);
		bool appOnlyItemLocked = CountryCode == "MX" && ChapterMediator.GetCompletedChapters() < 7 && Tier > 1;
		// A product with Value 0 is hidden unless IsEmpty returns true.
		bool chefTwoSynchroFix = Value == 0 && !IsEmpty();
		if(comingInLaterChapters || appOnlyItemLocked || chefTwoSynchroFix)
		{
			return false;
		}
		return true;
	}

	protected virtual bool IsLocked()
	{
		bool synchroLocked = (CountryCode == "MX" && ChapterMediator.GetCompletedChapters() < 7);
		return synchroLocked;
	}

	protected virtual bool IsObscured()
	{
		// Obscured means more than one tier above the highest purchased tier in the same category
		// and country. For example, with tier 1 bought, tier 2 is not obscured but tier 3 is.
		return Tier > RestaurantTierMediator.HighestPurchasedTier(CatergoryCode, CountryCode) + 1;
	}

	public RestaurantAssetState GetState()
	{
		// And in this order
		if(WalletAssistant.DurablePurchases.Contains(Id))
		{
			return RestaurantAssetState.Owned;
		}

		// Ownership is checked first, so an owned product reports Owned even when it would
		// otherwise be invisible or locked.
		if(!IsVisible())
		{
			return RestaurantAssetState.Invisible;
		}

		if(IsLocked())
		{
			return RestaurantAssetState.Locked;
		}

		if(IsObscured())
		{
			return RestaurantAssetState.Obscured;
		}

		return RestaurantAssetState.Purchasable;
	}
}
