/*
 * Turns durable store info into a product by reading its store orders and Currency prices, then
 * switching on the id segment at index 2; no segment has a case, so each call logs an error and
 * returns null.
 */
using System.Collections.Generic;
using LANTAVAN.Server.Core.LocalData;
using UnityEngine;
using Purchasing;

public class DurableProductCreator : ProductCreator
{
    public override Product CreateProduct<T>(T info)
    {
        Dictionary<string, int> orders = GetStoreOrders(info);
        Dictionary<Currency, int> prices = ParseToEnumDict<Currency>(info.Prices);
        string type = GetIdSegment(info.ProductId, 2);
        switch (type)
        {
            default:
                Debug.LogError("No Product Exists for type " + type);
                return null;
        }
    }   
}
