/*
 * A feature product placed once per restaurant, on the last chunk, and unlocked by patron level.
 * When no level is given, the unlock level comes from the product's Value divided by 400 and
 * rounded. Its show-light flag and that level are what GetJsonCategoryData writes out.
 */
using System.Collections.Generic;
using LANTAVAN.Localization;
using UnityEngine;
using RestaurantBuilding;

public class RestaurantFeatureProduct : RestaurantProduct
{
    public struct FeatureData
    {
        public bool showLight;
        public int rLevelUnlock;
    }
    public bool ShowLight { get; private set; }
    public int RLevelUnlock { get; private set; }

    public RestaurantFeatureProduct(string id, System.Collections.Generic.Dictionary<Purchasing.Currency, int> prices, int tier, string countryCode, bool showLight = false, int rLevelUnlock = -1, int value = -1) : base(id, prices, tier, countryCode, value)
    {
        ShowLight = showLight;
        // Mathf.RoundToInt rounds halves to even: a Value of 1000 gives 2.5 and so level 2, while
        // 1400 gives 3.5 and level 4.
        RLevelUnlock = rLevelUnlock >= 0 ? rLevelUnlock : Mathf.RoundToInt((float)Value / 400f);
    }
    public override bool IsEmpty()
    {
        return Id.Contains("empty");
    }

    public override GameObject Spawn(RestaurantChunk chunkObj, int chunk, RestaurantData restState, RestaurantProduct product = null)
    {
        if (chunk != restState.size - 1) return null;
        if (IsEmpty()) return null;
        Debug.Log(Name + "/" + Id + "_feature");
        GameObject obj = Object.Instantiate(LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>(Id + "_feature"), Vector3.zero, Quaternion.identity) as GameObject;
        return obj;
    }

    public override string GetJsonCategoryData()
    {
        return LANTAVAN.Utilities.FileIO.SerializeToString(new FeatureData()
        {
            showLight = ShowLight,
            rLevelUnlock = RLevelUnlock
        });
    }

    protected override bool IsObscured()
    {
        return false;
    }

    public override bool OnDisplay()
    {
        if (UserInterface.States.RestaurantControl.Restaurant == null) return false;
        return (UserInterface.States.RestaurantControl.Restaurant.Feature == this);
     }

    public override string UnlockInformation()
    {
        return string.Format(LocalizationMediator.Localize("productLevelUnlock"), RLevelUnlock);
    }

    /// <summary>
    /// A base lock always wins, and a product already handed out by a chapter skips the level
    /// check; otherwise, with RLevelUnlock 3 and patron level 2 it stays locked.
    /// </summary>
    protected override bool IsLocked()
    {
        if (base.IsLocked()) return true;
        if (ChapterMediator.ProductsGiven.Contains(Id)) return false;
        return (PatronQueue.Level < RLevelUnlock);
    }
}
