/*
 * Turns a restaurant product's info record into the product subclass that matches a short type
 * code. Prices are parsed into a currency dictionary. The code comes from the id segment that
 * GetIdSegment returns for index 2. Theme, window and prop products take an icon-name array from
 * the info's CategoryData JSON, while maitre d' and feature products parse their own data structs
 * from it. ParseJson returns the type's default value when the JSON is empty or fails to parse.
 * Unknown codes, and info that is not RestaurantProductInfo, give null.
 */
using System;
using Purchasing;
using LANTAVAN.Server.Core.LocalData;
using LANTAVAN.Utilities;
using UnityEngine;

public class RestaurantProductCreator : ProductCreator
{
    public override Purchasing.Product CreateProduct<T>(T productInfo)
    {
        var prices = ParseToEnumDict<Currency>(productInfo.Prices, 0);
        // The type code is read before the cast below.
        var idType = GetIdSegment(productInfo.ProductId, 2);
        var info = productInfo as RestaurantProductInfo;
        // Info of another type yields null instead of a product.
        if (info == null)
            return null;
        switch (idType)
        {
            case "thm":
            {
                // Empty or unparsable CategoryData leaves iconList null.
                String[] iconList = ParseJson<String[]>(info.CategoryData);
                return new RestaurantThemeProduct(info.ProductId, prices, info.Tier, info.CountryCode, iconList, info.Value);
            }
            case "mtrd":
            {
                RestaurantMaitreDProduct.MaitreDData data = ParseJson<RestaurantMaitreDProduct.MaitreDData>(info.CategoryData);
                // Empty or unparsable CategoryData gives the default value; the product is then
                // skipped, as the sorter skips a null product.
                if (data.Equals(default(RestaurantMaitreDProduct.MaitreDData)))
                    return null;
                return new RestaurantMaitreDProduct(info.ProductId, prices, info.Tier, info.CountryCode,data.sizeUnlock, data.levelUnlock, data.unlockMessage, info.Value);
            }
            case "flr":
            {
                return new RestaurantFloorProduct(info.ProductId, prices, info.Tier, info.CountryCode, info.Value);
            }
            case "wndw":
            {
                String[] iconList = ParseJson<String[]>(info.CategoryData);
                return new RestaurantWindowProduct(info.ProductId, prices, info.Tier, info.CountryCode, iconList, info.Value);
            }
            case "lght":
            {
                return new RestaurantLightProduct(info.ProductId, prices, info.Tier, info.CountryCode, info.Value);
            }
            case "tbl":
            {
                return new RestaurantTableProduct(info.ProductId, prices, info.Tier, info.CountryCode, info.Value);
            }
            case "prp":
            {
                String[] iconList = ParseJson<String[]>(info.CategoryData);
                return new RestaurantBackgroundProduct(info.ProductId, prices, info.Tier, info.CountryCode, iconList, info.Value);
            }
            case "ftr":
            {
                // Unlike the maitre d' case, parsed feature data is used without a default check.
                RestaurantFeatureProduct.FeatureData data = ParseJson<RestaurantFeatureProduct.FeatureData>(info.CategoryData);
                return new RestaurantFeatureProduct(info.ProductId, prices, info.Tier, info.CountryCode, data.showLight, data.rLevelUnlock, info.Value);
            }
            default:
            {
                    // The log shows the info's runtime type, not the unknown code.
                    Debug.LogError(String.Format("Creation logic for products of type {0} is not found", productInfo.GetType()));
                    return null;
            }
        }
    }

    public T ParseJson<T>(string json)
    {
        // Null or empty JSON returns the default value without trying to deserialize.
        if (String.IsNullOrEmpty(json))
            return default(T);
        try
        {
            T data = FileIO.Deserialize<T>(json);

            return data;
        }
        catch (Exception)
        {
            Debug.LogError("Failed to deseari");
            return default(T);
        }
    }
}
