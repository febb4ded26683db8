/*
 * Static entry point for purchases, with two flows. The product-and-callback overloads remember
 * the product, callback and apply flag in static fields and send a mall-buy request to the server;
 * PurchaseCallBack later replays that remembered request through the currency-based Purchase. The
 * currency-based overloads get a Transaction from the IPurchaseContract set by Init, then apply
 * the product, call back and raise OnPurchaseComplete as the flags allow. Only one pending mall
 * purchase is remembered, so a second call before PurchaseCallBack replaces the first.
 */
using UnityEngine;

namespace Purchasing
{
    /// <summary>
    /// The static class used to provide the core access point to purchasing for the game.
    /// Should not be instantiated. Is static as this is a complete utility class.
    /// 
    /// Initialize with IPurchaseContract to provide which store the purchases are handled
    /// by. Provides methods to purchase given a currency
    /// </summary>
    internal static class Store
    {
        public delegate void PurchaseComplete(PurchaseResult result, Receipt receipt);

        public static event PurchaseComplete OnPurchaseComplete;

        /// <summary>
        /// Shared between the mall-buy overloads and PurchaseCallBack, and never cleared.
        /// </summary>
        private static Product _product = null;
        private static System.Action<PurchaseResult, Receipt> _callback = null;
        private static bool _applyProduct;

        public static bool IsInitialised
        {
            get
            {
                return Contract != null;
            }
        }

        public static IPurchaseContract Contract
        {
            get;
            private set;
        }

        public static void Init(IPurchaseContract contract)
        {
            Contract = contract;
        }

        public static void Purchase(Product product, System.Action<PurchaseResult, Receipt> callback = null)
        {
            _product = product;
            _callback = callback;
            _applyProduct = true;

            int count = 1;

            // For the diamond mall item, the count sent is the product's Premium price. If the
            // product has no Premium price, Price logs an error and returns int.MaxValue.
            if (LANTAVAN.Server.Constants.MallInfoId(product.Id) == LANTAVAN.Server.Constants.MallDiamondId)
            {
                count = int.Parse(product.Price(Currency.Premium).ToString());
            }
            
            if (!BraleTix.Net.NetManager.Instance.SendMallBuy(LANTAVAN.Server.Constants.MallInfoId(product.Id), count))
            {
                // Only a failed send shows the error popup; the callback is not invoked here.
                UserInterface.System.PopupMachine.Spawn(new GenericPopup("userInfoTip", "ServerError", CloseTrigger.ShortDelay), true);
            }
        }
        
        public static void Purchase(Product product, System.Action<PurchaseResult, Receipt> callback, bool applyProduct)
        {
            _product = product;
            _callback = callback;
            _applyProduct = applyProduct;

            int count = 1;

            if (LANTAVAN.Server.Constants.MallInfoId(product.Id) == LANTAVAN.Server.Constants.MallDiamondId)
            {
                count = int.Parse(product.Price(Currency.Premium).ToString());
            }

            if (!BraleTix.Net.NetManager.Instance.SendMallBuy(LANTAVAN.Server.Constants.MallInfoId(product.Id), count))
            {
                UserInterface.System.PopupMachine.Spawn(new GenericPopup("userInfoTip", "ServerError", CloseTrigger.ShortDelay), true);
            }
        }

        public static void PurchaseCallBack()
        {
            // Must follow one of the mall-buy Purchase overloads, otherwise _product is null and
            // this throws. The remembered product is bought in its default currency.
            Purchase(_product, _product.GetDefaultCurrency(), _callback, _applyProduct);
        }
        
        public static void Purchase(Product product, Currency currency, System.Action<PurchaseResult, Receipt> callback = null)
        {
            Purchase(product, currency, callback, true);
        }

        public static void PurchaseManual(Product product, Currency currency, System.Action<PurchaseResult, Receipt> callback)
        {
            Purchase(product, currency, callback, false);
        }

        public static void Purchase(Product product, Currency currency, System.Action<PurchaseResult, Receipt> callback, bool applyProduct)
        {
            // Contract must have been set by Init, otherwise this throws a NullReferenceException.
            var transaction = Contract.GetTransaction(currency, product);
            transaction.Purchase((PurchaseResult result, Receipt receipt) =>
                                {
                                    if (result == PurchaseResult.Succeeded && applyProduct)
                                    {
                                        product.Apply();
                                    }

                                    if (callback != null)
                                    {
                                        callback(result, receipt);
                                    }

                                    // When applyProduct is false, as from PurchaseManual, the
                                    // product is not applied and OnPurchaseComplete is not raised,
                                    // but the callback still runs.
                                    if (OnPurchaseComplete != null && applyProduct)
                                    {
                                        OnPurchaseComplete(result, receipt);
                                    }
                                });
        }

        public static void FirePurchaseComplete(PurchaseResult result, Receipt receipt)
        {
            // Lets code outside the transaction flow raise the event regardless of any apply flag.
            if (OnPurchaseComplete != null)
            {
                OnPurchaseComplete(result, receipt);
            }
        }

    }
}
