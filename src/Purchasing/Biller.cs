/*
 * Wraps the platform billing handler from the store contract and tracks the billing state. Init
 * sets the state to Loading until the handler answers, then stores the reported state. It raises
 * OnInitialised before calling the optional callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Purchasing
{
    internal static class Biller
    {
        public static BillerState State { get; private set; }

        public static event Action<BillerState> OnInitialised;

        /// <summary>
        /// This is taken once, when the class is first used. PurchaseContract builds a new wrapper
        /// on each access, so caching keeps a single handler.
        /// </summary>
        private static IBill _handler = Store.Contract.Biller;

        public static void Init(List<ProductDefinition> productDefs, Action<BillerState, List<ProductDefinition>> callback = null)
        {
			Debug.Log("Initialising billing with " + productDefs.Count + " products");
            State = BillerState.Loading;
            _handler.Init(productDefs, (state, products) =>
            {
                State = state;

                if (OnInitialised != null)
                    OnInitialised(State);

                if (callback != null)
                    callback(state, products);
            });
        }

        public static void Purchase(string id, OnPurchased callback)
        {
            _handler.Purchase(id, callback);
        }

        public static string GetCurrencyCode()
        {
            return _handler.GetCurrencyCode();
        }

        public static List<string> GetDurablePurchases()
        {
            return _handler.DurablePurchases();
        }
    }
}
