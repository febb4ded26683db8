/*
 * Example wiring of the purchasing library. Init builds products from durable and consumable info,
 * starts the biller with the resulting definitions, and on callback either assigns prices or
 * switches to the secondary pricing set and runs Init again. The sorter and pricing flag are
 * static and shared by every call, so the retry reuses the same sorter. Also shown: a minimal
 * purchase contract with fiat and Premium transactions, a lazily built Premium account and mock
 * biller, and a parser for order strings carrying extra data in parentheses.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Purchasing.Example
{
    public static partial class DemoProductListUsage
    {
        static ProductSorter _sorter = new ProductSorter();
        /// <summary>
        /// Starts true and is cleared on the first callback where the biller is not ready; nothing
        /// here sets it back, so later Init calls use the secondary set.
        /// </summary>
        static bool _usePrimaryPricing = true;

        public static List<TestProduct> AllTestProducts = new List<TestProduct>();
        public static Dictionary<string, Product> AllProducts
        {
            get
            {
                return _sorter.AllProducts;
            }
        }

        public static void Init(List<IDurableProductInfo> durableProductInfo, List<IConsumableProductInfo> consumableProductInfo)
        {
            SortProducts(durableProductInfo, consumableProductInfo);
            // Retries at most once: after the flag is cleared IsCorrectPricingSet returns true, so
            // the second callback always ends in AssignPrices.
            Biller.Init(_sorter.Definitions, delegate (BillerState state, List<ProductDefinition> definitions)
            {
                if (IsCorrectPricingSet())
                {
                    AssignPrices();
                    return;
                }
                _usePrimaryPricing = false;
                Init(durableProductInfo, consumableProductInfo);
            });
        }
        
        static void AssignPrices()
        {
        }

        /// <summary>
        /// The pricing set is right once the biller is ready; the secondary set is taken as it comes.
        /// </summary>
        static bool IsCorrectPricingSet()
        {
            return Biller.State == BillerState.Ready || !_usePrimaryPricing;
        }

        /// <summary>
        /// Keeps the products that have a store id for the chosen set: the first for primary, the second for secondary.
        /// </summary>
        static List<IDurableProductInfo> FilterProductInfo(List<IDurableProductInfo> productInfo, bool usePrimaryPricing)
        {
            int index = usePrimaryPricing ? 0 : 1;
            // Example: an info with exactly one store id passes the primary filter but is dropped
            // by the secondary one; null StoreIds is always dropped.
            return productInfo.Where(info => info.StoreIds != null && info.StoreIds.Count > index).ToList();
        }

        static void SortProducts(List<IDurableProductInfo> durableProductInfo, List<IConsumableProductInfo> consumableProductInfo)
        {
            // Only durable infos are filtered by store ids; consumable infos reach the sorter
            // unfiltered.
            SortProducts(FilterProductInfo(durableProductInfo, _usePrimaryPricing), _usePrimaryPricing);
            SortProducts(consumableProductInfo, _usePrimaryPricing);

        }

        static void SortProducts<T>(List<T> productInfo, bool usePrimaryPricing) where T : IProductInfo
        {
            _sorter.CreateProducts(productInfo, new TestProductCreator());
        }

        /// <summary>
        /// Maps text before the first '(' to text between the last '(' and the next ')':
        /// "order7(gift)" gives order7 to gift, and "order8" gives an empty value. A repeated key
        /// makes Dictionary.Add throw.
        /// </summary>
        public static Dictionary<string, string> ParseToDictionary(List<string> toParse)
        {
            var retDict = new Dictionary<string, string>();

            //remove metadata description, which should be wrapped in parenthasis, if there is one
            for (int i = 0; i < toParse.Count; i++)
            {
                if (!toParse[i].Contains("("))
                {
                    retDict.Add(toParse[i], string.Empty);
                }
                else
                {
                    var splitToParse = toParse[i].Split('(');
                    var purchaseOrderId = splitToParse[0];
                    var extraData = splitToParse[splitToParse.Length - 1].Split(')')[0];
                    retDict.Add(purchaseOrderId, extraData);
                }
            }
            return retDict;
        }
    }

    public partial class TestProduct : Product
    {
        public TestProduct(string id, string name, bool isConsumable, Dictionary<Currency, int> prices) : base(id, name, isConsumable, prices)
        {
        }

        /// <summary>
        /// A test product carries no content, so applying it grants nothing.
        /// </summary>
        public override void Apply()
        {
        }
    }

    public class TestProductCreator : ProductCreator
    {
        public TestProductCreator()
        {
        }

        public override Product CreateProduct<T>(T info)
        {
            return null;
        }
    }

    //This class demostrates the requirments for a Purchase Contract
    class ExamplePurchaseContract : IPurchaseContract
    {
        public Dictionary<Currency, CurrencyAccount> _virtualAccounts;

        public IBill _biller;

        /// <summary>
        /// Only Fiat and Premium have transactions; any other currency, Standard included, throws.
        /// </summary>
        public Transaction GetTransaction(Currency currency, Product product)
        {
            switch (currency)
            {
                case Currency.Fiat:
                    return new FiatTransaction(product);
                case Currency.Premium:
                    return new VirtualTransaction(product, currency);
                default:
                    throw new Exception(string.Format("Transaction not found for currency {0}", currency));
            }
        }

        /// <summary>
        /// Built on first access with a single Premium account; the same dictionary is returned
        /// afterwards.
        /// </summary>
        public Dictionary<Currency, CurrencyAccount> VirtualAccounts
        {
            get
            {
                if (_virtualAccounts == null)
                {
                    _virtualAccounts = new Dictionary<Currency, CurrencyAccount>
                    {
                        { Currency.Premium, new ExampleCurrencyAccount()}
                    };
                }

                return _virtualAccounts;
            }
        }

        /// <summary>
        /// Falls back to a MockStore when no biller has been assigned to the public field.
        /// </summary>
        public IBill Biller
        {
            get
            {
                if (_biller == null)
                {
                    _biller = new MockStore();
                }

                return _biller;
            }
        }
    }

    //Example of the minimum number of CurrencyAccounts
    class ExampleCurrencyAccount : CurrencyAccount
    {
        public override Currency currency
        {
            get
            {
                return Currency.Premium;
            }
        }

        /// <summary>
        /// A plain auto-property, so the balance lives in this account object and starts at 0.
        /// </summary>
        protected override int _amount { get; set; }
    }
}
