/*
 * A consumable store product that grants some quantity of one booster type, fixed at construction.
 * Apply hands that type and the inherited Amount to GameStateAssistant.UpdateVirtualGoods, and
 * PerformEffect branches on the same type.
 */
using System.Collections.Generic;
using LANTAVAN.Server;
using UnityEngine;
using BraleTix.Net;
using LANTAVAN;
using Purchasing;

public class BoosterProduct : ConsumableProduct
{
    public BoosterType BoosterType { get; private set; }

    public BoosterProduct(
        string id, 
        string name,
        Dictionary<Currency, int> prices, 
        int amount, 
        BoosterType boosterType) : base(id, name, prices, amount)
    {
        BoosterType = boosterType;
    }

    public override void Apply()
    {
        // The third argument is passed as null; Amount is the quantity the constructor handed to
        // the ConsumableProduct base.
        GameStateAssistant.UpdateVirtualGoods(BoosterType, Amount, null);
    }

    // Called when activated from store
    public void PerformEffect()
    {       
        switch (BoosterType)
        {
        case BoosterType.Pot:
            break;
        case BoosterType.Spatula:
            break;
        case BoosterType.Firework:
            break;
        case BoosterType.Matchbox:
            break;
        case BoosterType.Multi:
            break;
        }
    }
}
