/*
 * Stands in for a real store during testing. Every product gets a made-up price, and purchases
 * resolve after a delay with a random outcome.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Purchasing
{
    internal class MockStore : IBill
    {
        private Dictionary<string, string> _pricedProducts;

        public MockStore()
        {

        }

        public void Init(List<ProductDefinition> products, Action<BillerState, List<ProductDefinition>> callback)
        {
            Debug.Log("---Using Test Purchases---");

            var result = BillerState.Ready;
            AddProductsToList(products);
            // The callback is invoked synchronously, always with Ready and without a null check.
            callback(result, products);
        }

        private void AddProductsToList(List<ProductDefinition> products)
        {
            for (int i = 0; i < products.Count; i++)
            {
                // Prices follow list position, so the first three products read "$0.99", "$1.99"
                // and "$2.99".
                products[i].localisedPrice = "$" + i + ".99";
            }
        }

        public void Purchase(string productId, OnPurchased callback)
        {
            System.Action action = delegate
            {
                string receipt = "{\"json\":\"testJson\",\"signature\":\"testSig\"}";
                // Random.Range with ints excludes 4, so 0 to 3 are drawn and roughly one purchase
                // in four fails.
                var result  = (UnityEngine.Random.Range(0, 4) == 0) ? PurchaseResult.Failed : PurchaseResult.Succeeded;
                
                if (callback != null)
                {
                    callback(result, receipt, string.Empty);
                }
            };

            // The outcome is delivered two seconds later through Coroutiner, not during this call.
            Coroutiner.WaitTimeThenAction(action, 2.0f);
        }

        public string GetCurrencyCode()
        {
            return "MOCK";
        }

        public List<string> DurablePurchases()
        {
            return new List<string>();
        }
    }
}
