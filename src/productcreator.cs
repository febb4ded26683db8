/*
 * Factories that turn product info records into concrete products, plus two currency accounts that
 * read and write balances through WalletAssistant. Each creator parses the price list into
 * Currency keys, takes the id segment at index 2 as the type, and checks that the info is the
 * subtype it needs, logging an error and returning null when it is not. The consumable creator
 * also returns null for an unknown type. Composite info always becomes a GroupedProduct with
 * expiration causes and a duration in hours.
 */
using LANTAVAN.Server.Core.LocalData;
using LANTAVAN.Server;
using System;
using System.Collections.Generic;
using Purchasing;
using UnityEngine;

#region Composite Product Creator
public class CompositeProductCreator : ProductCreator
{
    public override Product CreateProduct<T>(T productInfo)
    {
        CompositeProductInfo info =  productInfo as CompositeProductInfo;
        if(info == null)
        {
            Debug.LogError(string.Format("Using wrong product creator, product {0} needs tobe of type CompositeProductInfo",productInfo.ProductId));
            return null;
        }

        Dictionary<Currency, int> prices = ParseToEnumDict<Currency>(productInfo.Prices);

        string type = GetIdSegment(productInfo.ProductId, 2);

        var expirationDict = ParseToEnumDict<DealExpiration>(info.Expiration);
        // The causes are the keys of the parsed dictionary; a null parse gives an empty list, and
        // then the bundle never counts as purchased.
        List<DealExpiration> expiration = expirationDict == null ? new List<DealExpiration>() : new List<DealExpiration>(expirationDict.Keys);

        switch (type)
        {
            default:
                // Duration is read as hours, so a value of 24 becomes a one-day TimeSpan.
                return new GroupedProduct(info.ProductId, info.Name, info.Contents, prices, expiration, TimeSpan.FromHours(info.Duration));
        }
    }
}

#endregion Composite Product Creator

#region Consumable Product Creator
public class ConsumableProductCreator : ProductCreator
{
    public override Product CreateProduct<T>(T info)
    {
        Dictionary<Currency, int> prices = ParseToEnumDict<Currency>(info.Prices);
        string type = GetIdSegment(info.ProductId, 2);

        // Prices and type are parsed before this check, but a non-consumable info still ends in
        // null.
        var consumable = info as ConsumableProductInfo;
        if (consumable == null)
        {
            Debug.LogError(string.Format("Using wrong product creator, product {0} needs tobe of type ConsumableProductInfo", info.ProductId));
            return null;
        }

        // Matching is exact and case-sensitive, e.g. an id whose segment at index 2 is "pot"
        // becomes a Pot booster carrying the info's Quantity.
        switch (type)
        {
            case "premium":
                return new PremiumCurrencyProduct(consumable.ProductId, consumable.Name, prices, consumable.Quantity);
            case "standard":
                return new StandardCurrencyProduct(consumable.ProductId, consumable.Name, prices, consumable.Quantity);
            case "firework":
                return new BoosterProduct(consumable.ProductId, consumable.Name, prices, consumable.Quantity, BoosterType.Firework);
            case "matchbox":
                return new BoosterProduct(consumable.ProductId, consumable.Name, prices, consumable.Quantity, BoosterType.Matchbox);
            case "multi":
                return new BoosterProduct(consumable.ProductId, consumable.Name, prices, consumable.Quantity, BoosterType.Multi);
            case "pot":
                return new BoosterProduct(consumable.ProductId, consumable.Name, prices, consumable.Quantity, BoosterType.Pot);
            case "spatula":
                return new BoosterProduct(consumable.ProductId, consumable.Name, prices, consumable.Quantity, BoosterType.Spatula);
            case "airdrop":
                return new BoosterProduct(consumable.ProductId, consumable.Name, prices, consumable.Quantity, BoosterType.Airdrop);
            case "swap":
                return new BoosterProduct(consumable.ProductId, consumable.Name, prices, consumable.Quantity, BoosterType.Swap);
            case "blowtorch":
                return new BoosterProduct(consumable.ProductId, consumable.Name, prices, consumable.Quantity, BoosterType.Blowtorch);
            case "infinite":
                return new InfiiteLivesProduct(consumable.ProductId, consumable.Name, prices, consumable.Quantity);
            case "refill":
                // Refill is the only consumable built without a quantity.
                return new RefillLivesProduct(consumable.ProductId, consumable.Name, prices);
            default:
                Debug.LogError("No Product Exists for type " + type);
                return null;
        }
    }
}
#endregion Consumable Product Creator

#region Currency Product Creators

#region Premium Currency Product Creator
public class PremiumCurrencyAccount : CurrencyAccount
{
    public override Currency currency
    {
        get
        {
            return Currency.Premium;
        }
    }

    /// <summary>
    /// The account holds no balance of its own: reads and writes go straight to
    /// WalletAssistant.PremCurrency, so every PremiumCurrencyAccount sees the same value.
    /// </summary>
    protected override int _amount
    {
        get
        {
            return WalletAssistant.PremCurrency;
        }
        set
        {
            WalletAssistant.PremCurrency = value;
        }
    }
}
#endregion Premium Currency Product Creator

#region Standard Currency Product Creator
public class StandardCurrencyAccount : CurrencyAccount
{
    public override Currency currency
    {
        get
        {
            return Currency.Standard;
        }
    }

    /// <summary>
    /// Same pass-through as the premium account, but to WalletAssistant.StdCurrency.
    /// </summary>
    protected override int _amount
    {
        get
        {
            return WalletAssistant.StdCurrency;
        }
        set
        {
            WalletAssistant.StdCurrency = value;
        }
    }
}
#endregion Standard Currency Product Creator

#endregion Currency Product Creators
