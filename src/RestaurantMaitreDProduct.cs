/*
 * A maitre d' product that spawns its prefab only on chunk 0 and can be earned without buying it.
 * It counts as purchased once the restaurant size reaches sizeUnlockTarget or the completed levels
 * reach levelUnlockTarget, with -1 turning a target off. It is locked while the size is below its
 * target.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using LANTAVAN.Localization;
using RestaurantBuilding;

public class RestaurantMaitreDProduct : RestaurantProduct {

    int sizeUnlockTarget;
    int levelUnlockTarget;
    /// <summary>
    /// A localization key, not display text; both UnlockInformation and GetUnlockMessage pass it to
    /// Localize.
    /// </summary>
    string unlockText;

    public RestaurantMaitreDProduct(string id, System.Collections.Generic.Dictionary<Purchasing.Currency, int> prices, int tier, string countryCode, int sizeUnlock = -1, int levelUnlock = -1, string unlockMessage = "Unlock with tier waiter", int value = -1) : base(id, prices, tier, countryCode, value)
    {
        sizeUnlockTarget = sizeUnlock;
        levelUnlockTarget = levelUnlock;
        unlockText = unlockMessage;
    }
    public struct MaitreDData
    {
        public int sizeUnlock;
        public int levelUnlock;
        public string unlockMessage;
    }

    public override string UnlockInformation()
    {
        return LocalizationMediator.Localize(unlockText);
    }

    /// <summary>
    /// With a size target of 4, a size 3 restaurant falls through to the base check, while size 4
    /// counts as purchased whatever the base says.
    /// </summary>
    public override bool IsPurchased()
    {
        if (sizeUnlockTarget != -1)
        {
            if (sizeUnlockTarget <= LANTAVAN.Server.RestaurantStateAssistant.RestaurantSize()) return true;
        }

        if (levelUnlockTarget != -1)
        {
            if (levelUnlockTarget <= Mediators.ProgressionMediator.GetCompletedLevels()) return true;
        }

        return base.IsPurchased();
    }

    protected override bool IsObscured()
    {
        return false;
    }

    /// <summary>
    /// Only the size target locks; the level target affects IsPurchased alone, so a product can be
    /// unlocked yet unpurchased.
    /// </summary>
    protected override bool IsLocked()
    {
        if (base.IsLocked()) return true;

        if (sizeUnlockTarget != -1)
        {
            if (sizeUnlockTarget > LANTAVAN.Server.RestaurantStateAssistant.RestaurantSize()) return true;
        }
        return false;
    }

    public override string GetJsonCategoryData()
    {
        return LANTAVAN.Utilities.FileIO.SerializeToString(new MaitreDData()
        {
            sizeUnlock = this.sizeUnlockTarget,
            levelUnlock = this.levelUnlockTarget,
            unlockMessage = this.unlockText
        });
    }

    public string GetUnlockMessage()
    {
        return LocalizationMediator.Localize(unlockText);
    }

    public override GameObject Spawn(RestaurantChunk chunkObj, int chunk, RestaurantData restState, RestaurantProduct product = null)
	{
		// Empty maitre d' ids spawn nothing, and only chunk 0 gets a prefab.
		if (chunk !=0 || Id.Contains("empty")) return null;
   
        GameObject obj = UnityEngine.Object.Instantiate(LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>(Id+"_maitred"), Vector3.zero, Quaternion.identity) as GameObject;
		return obj;
	}

    public override bool OnDisplay()
    {
        if (UserInterface.States.RestaurantControl.Restaurant == null) return false;
        return (UserInterface.States.RestaurantControl.Restaurant.MaitreD == this);
    }

    public override bool IsEmpty()
    {
        if(Id.Contains("empty"))
        {
            return true;
        }
        return false;
    }
}
