/*
 * Tracks the highest purchased restaurant tier for each category and country code, seeded from
 * durable purchases in Init and raised by AddProduct; lookups for unrecorded pairs return 0.
 */
using System.Collections.Generic;
using Mediators;
using Purchasing;
using LANTAVAN.Server;

public static class RestaurantTierMediator
{
    public static Dictionary<string, Dictionary<string, int>> productTiers = new Dictionary<string, Dictionary<string, int>>();
    public static void Init()
    {
        foreach (string productId in WalletAssistant.DurablePurchases)
        {
            RestaurantProduct product = ProductList.GetProduct<RestaurantProduct>(productId);
            if (product != null)
                AddProduct(product);
        }
    }

    public static void AddProduct(RestaurantProduct product)
    {
        if (product == null)
            return;
        string cat = product.CatergoryCode;
        if (!productTiers.ContainsKey(cat))
            productTiers.Add(cat, new Dictionary<string, int>());

        // Only a higher tier replaces the stored one, so adding products in any order, or twice,
        // leaves the maximum.
        if (!productTiers[cat].ContainsKey(product.CountryCode))
            productTiers[cat].Add(product.CountryCode, product.Tier);
        else if (productTiers[cat][product.CountryCode] < product.Tier)
            productTiers[cat][product.CountryCode] = product.Tier;
    }

    public static int HighestPurchasedTier(string catCode, string countryCode)
    {
        if (!productTiers.ContainsKey(catCode))
            return 0;
        if (!productTiers[catCode].ContainsKey(countryCode))
            return 0;

        return productTiers[catCode][countryCode];
    }
}
