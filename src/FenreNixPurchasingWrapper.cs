/*
 * Adapts the FenreNix SDK to the IBill biller interface. Init starts the SDK and requests the
 * product configuration, whose JSON is kept in _productList and used to copy prices onto the
 * game's ProductDefinition objects. IsInitialized checks that _productList is not empty, so
 * Purchase and GetCurrencyCode do their real work only after a config has been received and
 * accepted. Purchase passes the product id to the SDK's Pay call, relays the raw result to the
 * ChefSDK callback, and reports a fixed JSON receipt to the caller.
 */
using UnityEngine;
using System.Collections.Generic;
using Purchasing;
using System;
using Newtonsoft.Json;

public class FenreNixPurchasingWrapper : IBill
{
    /// <summary>
    /// Holds the raw product-config JSON. Empty means not initialised, and it is reset to empty
    /// when the config reports a non-zero result.
    /// </summary>
    private string _productList = string.Empty;
    
    public FenreNixPurchasingWrapper()
    {

    }

    public void Init(List<ProductDefinition> products, Action<BillerState, List<ProductDefinition>> callback)
    {
        Debug.Log("[FenreNix] --- Using FenreNix Purchases ---");
        ChefSDK.GetInstance().fenrenixInit();
        AddProductsToList(products, callback);
    }

    private void AddProductsToList(List<ProductDefinition> products, Action<BillerState, List<ProductDefinition>> callback)
    {   
        List<ProductDefinition> localProducts = products;
        // The callback runs whenever the SDK answers. When code is not 0, nothing is stored and
        // the caller's callback is never invoked.
        FenreNix.GetInstance().GetProductConfig((code, msg, data) =>
        {
            Debug.Log($"[FenreNix] Get Products code: {code} msg: {msg}");
            if (code == 0) 
            {
                _productList = data["data"];
                FenreNixProduct fenreNixProduct = JsonConvert.DeserializeObject<FenreNixProduct>(_productList);
                if (fenreNixProduct.result != 0) 
                {
                    _productList = string.Empty;
                    Debug.Log($"[FenreNix] Product error : {fenreNixProduct.result}");
                    if (callback != null) 
                    {
                        callback(BillerState.Uninitialised, localProducts);
                    }
                    return;
                }
                if (IsInitialized())
                {
                    List<FenreNixProductMessage> fenreNixProductMessages = fenreNixProduct.message;

                    foreach (var product in localProducts)
                    {
                        for (int i = 0; i < localProducts.Count; i++)
                        {
                            foreach (var message in fenreNixProductMessages)
                            {
                                string productCode = message.product_code;
                                // Matching is by exact id. A definition with no matching
                                // product_code keeps its previous localisedPrice.
                                if (message.product_code == product.id)
                                {
                                    // Money is parsed as a decimal and rounded to two places with
                                    // banker's rounding, so "6.999" becomes "7.00" and "12.345"
                                    // becomes "12.34". Decimal.Parse throws on text it cannot
                                    // read.
                                    string localisedPrice = Decimal.Round(Decimal.Parse(message.money), 2).ToString();
                                    product.localisedPrice = localisedPrice;
                                    break;
                                }
                            }
                        }
                    }
                    Debug.Log("[FenreNix] All products has been settled.");
                    if (callback != null) 
                    {
                        callback(BillerState.Ready, localProducts);
                    }
                }
                else 
                {
                    Debug.Log("[FenreNix] Product is NULL, init failed.");
                    if (callback != null) 
                    {
                        callback(BillerState.Ready, localProducts);
                    }
                }
            }
        });
    }

    public List<string> DurablePurchases()
    {
        return new List<string>();
    }

    private bool IsInitialized()
    {
        return string.Empty != _productList;
    }

    public void Purchase(string productId, OnPurchased callback)
    {
        try
        {
            if (IsInitialized())
            {
                // The SDK result is first relayed to ChefSDK's pay callback and then mapped to
                // Succeeded or Failed for the caller.
                FenreNix.GetInstance().Pay("test-order-id", FenreNixSocialNetwork.GetAreaID(), productId, string.Empty, (code, msg, data) =>
                {
                    Debug.Log($"[FenreNix] Pay callback code: {code} msg: {msg}data : {Procurios.Public.JSON.NameValueCollection2Json(data)}");
                    ChefSDK.GetInstance().GetCallback().payCallback(code, msg, data);

                    if (callback != null)
                    {
                        if (code == 0)
                        {
                            // The receipt is a fixed JSON string, not data from the SDK. On
                            // failure, the SDK message becomes the error text.
                            string successReceipt = "{\"code\":\"0\",\"msg\":\"Success\"}";
                            callback(PurchaseResult.Succeeded, successReceipt, string.Empty);
                        }
                        else
                        {
                            string failedReceipt = "{\"code\":\"-1\",\"msg\":\"Failed\"}";
                            callback(PurchaseResult.Failed, failedReceipt, msg);
                        }
                    }
                });
            }
            else 
            {
                Debug.Log("[FenreNix] BuyProductID FAIL. Not initialized.");
                if(callback != null)
                    callback(PurchaseResult.Failed, string.Empty, "BuyProductID FAIL. Not initialized.");    
            }
        }
        catch (Exception e)
        {
            Debug.Log("[FenreNix] BuyProductID: FAIL. Exception during purchase. " + e);
            if(callback != null)
                callback(PurchaseResult.Failed, string.Empty, "Exception during purchase. " + e);
        }
    }

    public string GetCurrencyCode()
    {
        // Returns empty until a product config has been accepted, then always "RMB".
        if(!IsInitialized())
            return string.Empty;

        return "RMB";
    }
}
