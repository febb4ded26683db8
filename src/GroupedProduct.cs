/*
 * A bundle product that resolves its content ids through ProductList, grants the contents not yet
 * purchased, and decides whether the deal counts as bought from a list of DealExpiration causes.
 * Apply records the bundle as a durable purchase for the Owned cause and stamps ExpirationDate for
 * the Time cause. IsPurchased checks each cause and is true as soon as any one holds. Icons and
 * download state are looked up by the bundle's own Id in the asset library.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LANTAVAN.AssetLibrary;
using LANTAVAN.Server;
using BraleTix.Net;
using Purchasing;

public class GroupedProduct : StoreProduct
{
    public TimeSpan Duration { get; private set; }
    public DateTime ExpirationDate { get; set; }

    protected List<Product> products = new List<Product>();
    List<DealExpiration> expiration = new List<DealExpiration>();

    public GroupedProduct(string id, string name, List<string> contents, Dictionary<Currency, int> prices, List<DealExpiration> expiration, TimeSpan duration) : base(id, name, isConsumable: true, prices: prices)
    {
        this.expiration = expiration;
        Duration = duration;

        // With null contents the bundle starts empty; ids that ProductList cannot resolve are
        // skipped instead of failing the constructor.
        if (contents == null)
        {
            return;
        }

        for (int i = 0; i < contents.Count; i++)
        {
            Product p = ProductList.GetProduct(contents[i]);
            if (p != null)
            {
                products.Add(p);
            }
        }
    }

    public override void Apply()
    {
        for (int i = 0; i < products.Count; i++)
        {
            // Contents already purchased are skipped, so applying the bundle only grants the parts
            // still missing.
            if (products[i].IsPurchased())
            {
                // do nothing
            }
            else
            {
                products[i].Apply();
            }
        }
        if (expiration.Contains(DealExpiration.Owned))
        {
            WalletAssistant.AddDurablePurchase(Id);
        }
        if (expiration.Contains(DealExpiration.Time))
        {
            // ExpirationDate becomes the current server time, so IsExpired is true straight away,
            // while the Time cause in IsPurchased needs the clock to move strictly past it.
            ExpirationDate = NetManager.Instance.ServerTimeUTC;
            ProductList.SetDealExpired(this);
        }
    }

    public override bool IsPurchased()
    {
        for (int i = 0; i < expiration.Count; i++)
        {
            if (IsPurchased(expiration[i]))
            {
                return true;
            }
        }
        return false;
    }

    public bool ShowOnce()
    {
        for (int i = 0; i < expiration.Count; i++)
        {
            if (expiration[i] == DealExpiration.Time)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsExpired()
    {
        return NetManager.Instance.ServerTimeUTC >= ExpirationDate;
    }

    /// <summary>
    /// Never is never owned, PartiallyOwned needs any content owned, Owned looks for the bundle Id
    /// among durable purchases, ContentOwned needs all contents owned (true for an empty bundle,
    /// false for PartiallyOwned), and Time needs server time after ExpirationDate.
    /// </summary>
    bool IsPurchased(DealExpiration cause)
    {
        switch (cause)
        {
            case DealExpiration.Never:
                return false;
            case DealExpiration.PartiallyOwned:

                for (int i = 0; i < products.Count; i++)
                {
                    if (products[i].IsPurchased())
                    {
                        return true;
                    }
                }
                return false;
            case DealExpiration.Owned:
                return WalletAssistant.DurablePurchases.Contains(Id);
            case DealExpiration.ContentOwned:

                for (int i = 0; i < products.Count; i++)
                {
                    if (products[i].IsPurchased() == false)
                    {
                        return false;
                    }
                }
                return true;
            case DealExpiration.Time:
                return NetManager.Instance.ServerTimeUTC > ExpirationDate;
            default:
                return false;
        }
    }

    public override GameObject GetIconObj()
    {
		return AssetLibraryAssistant.Load<GameObject>(Id);
	}

    public bool IsDownloaded()
    {
        return AssetLibraryAssistant.AssetExists(Id);
    }
}
