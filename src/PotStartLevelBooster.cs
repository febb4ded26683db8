/*
 * Pot version of the start-level booster button. Stock is read and updated through the Pot booster
 * type, and selecting it sets the static PassiveWild.Active flag. The other properties provide the
 * Pot store products, icon resource and the name and description tags that the base class hands to
 * the purchase popup.
 */
using System.Collections.Generic;
using Purchasing;
using LANTAVAN.Server;
using UnityEngine;

public class PotStartLevelBooster : StartLevelBooster
{
    private static bool Selected = false;

    protected override int BoosterAmount
    {
        get { return GameStateAssistant.GetBoosterCount(BoosterType.Pot); }
        set { GameStateAssistant.UpdateVirtualGoods(BoosterType.Pot, value); }
    }

    protected override bool IsSelected
    {
        get { return PassiveWild.Active; }
        set { PassiveWild.Active = value; }
    }

    protected override List<StoreProduct> Products
    {
        get { return ProductList.PotBoosterProducts; }
    }

    protected override string IconResource
    {
        get { return "BoosterPot"; }
    }

    protected override string BoosterNameTag
    {
        get { return "boosterPot"; }
    }

    protected override string BoosterDescriptionTag
    {
        get { return "boosterPotDesc"; }
    }
}
