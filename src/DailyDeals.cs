/*
 * Puts products on sale up to a daily quota. ApplyDailyDiscounts counts the products already on
 * sale and draws a target count between the outline's minSales and maxSales. It then picks random
 * products that are not on sale and passes each one to ApplyDiscount, which chooses a weighted
 * rate from discountPairs. The random generator is seeded from the server's day of year, so
 * repeated calls on the same day repeat the same draw, and it is reseeded from server ticks
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraleTix.Net;
using UnityEngine;

public struct DailyDealOutline
{
    public int minSales;
    public int maxSales;
    /// <summary>
    /// Each entry is (discount fraction, selection weight), and ApplyDiscount walks the entries in
    /// order.
    /// </summary>
    public List<Vector2> discountPairs;

    public HashSet<string> stores;

    public DailyDealOutline(int minSales, int maxSales, List<Vector2> discountPairs, HashSet<string> stores)
    {
        this.minSales = minSales;
        this.maxSales = maxSales;
        this.discountPairs = discountPairs;
        this.stores = stores;
    }

    public static DailyDealOutline Default()
    {
        // The weights sum to 1.0, so small cuts are likeliest: 10% off wins 40% of draws, while
        // 50% off wins only 2%.
        var discountPairs = new List<Vector2>()
        {
            new Vector2(0.1f, 0.4f),
            new Vector2(0.15f, 0.25f),
            new Vector2(0.25f, 0.15f),
            new Vector2(0.3f, 0.1f),
            new Vector2(0.4f, 0.08f),
            new Vector2(0.5f, 0.02f)
        };

        var stores = new HashSet<string>();

        // minSales and maxSales are both 3, so the default always aims for exactly three products
        // on sale.
        return new DailyDealOutline(3, 3, discountPairs, stores);
    }
}

public static class DailyDeals
{
    public interface IDiscountable
    {
        string id { get; set; }
        bool OnSale();
        void ApplyDiscount(float discount, DateTime saleEndDate);
        int GetDiscountTarget();
    }

    /// <summary>
    /// This is nullable so the getter can build the default only on first read.
    /// </summary>
    private static DailyDealOutline? _outline; 
    public static DailyDealOutline Outline
    {
        get
        {
            if (!_outline.HasValue)
            {
                _outline = DailyDealOutline.Default();
            }
            return _outline.Value;
        }
    }

    /// <summary>
    /// This value is added to the day-of-year seed, so changing it changes every day's picks.
    /// </summary>
    private static int offset = 0;

    public static void ApplyDailyDiscounts(List<IDiscountable> products)
    {
        var sales = CurrentSales(products);

        // The quota is already met, so the method returns before the seed is touched.
        if (sales >= Outline.maxSales)
        {
            return;
        }

        UnityEngine.Random.seed = NetManager.Instance.ServerTimeUTC.DayOfYear + offset;
        // Int Range excludes its upper bound, hence the +1. Example: with min 2, max 4, a draw of
        // 3 and one product already on sale, remainingSales is 2.
        var remainingSales = UnityEngine.Random.Range(Outline.minSales, Outline.maxSales + 1) - sales;

        if (remainingSales <= 0)
        {
            return;
        }

        // The loop is capped by the number of products not on sale, so the retry loop below can
        // still find one. The sales count is not recounted inside the loop.
        for (var i = 0; i < Mathf.Min(remainingSales, products.Count - sales); i++)
        {
            //grab a non-sale product using random
            var idx = UnityEngine.Random.Range(0, products.Count);
            while (products[idx].OnSale())
            {
                idx = UnityEngine.Random.Range(0, products.Count);
            }

            var toSale = products[idx];
            ApplyDiscount(toSale, Outline);
        }
        UnityEngine.Random.seed = (int) NetManager.Instance.ServerTimeUTC.Ticks;
    }
	
    private static int CurrentSales(List<IDiscountable> products)
    {
        int sales = 0;
        for (var i = 0; i < products.Count; i++)
        {
            if (products[i].OnSale())
            {
                sales++;
                Debug.Log("Product: " + products[i].id + " on sale");
            }
        }

        return sales;
    }

    private static void ApplyDiscount(IDiscountable product, DailyDealOutline outline)
    {
        var target = product.GetDiscountTarget();

        var chance = UnityEngine.Random.Range(0f, 1f);

        float sum = 0;
        float discount= 0;
        for (var i = 0; i < outline.discountPairs.Count; i++)
        {
            var pair = outline.discountPairs[i];
            sum += pair.y;
            // Pairs are skipped until the running weight passes the draw. Example: with chance
            // 0.5, the sum 0.4 is skipped and the sum 0.65 selects the 15% pair.
            if (sum <= chance) continue;
            // A rate that leaves the rounded target unchanged is also skipped. For example, a
            // target of 3 at 10% off rounds 2.7 back to 3, so the next pair is tried. If no pair
            // changes the value, discount stays 0.
            if (Mathf.RoundToInt((1 - pair.x)*target) == target) continue;

            discount = pair.x;
            break;
        }
        // The sale ends at the start of the next local day.
        product.ApplyDiscount(discount, DateTime.Today.AddDays(1));
    }
}
