/*
 * Turns server product info into Product objects, indexes them by id, and groups them per store
 * with an order value so each store's list can be returned sorted in several ways. CreateProducts
 * must run before GetProductsList or AssignPrices, since those only read the AllProducts and
 * _storeOrderer collections it fills. Definitions collects the fiat-priced products as
 * ProductDefinition records, the shape the billers receive and fill with localised prices.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Purchasing
{
    public class ProductDefinition
    {
        public string id;
        public bool isConsumable;
        public string storeId;
        /// <summary>
        /// Starts empty. Billers write the store's display price here during their Init.
        /// </summary>
        public string localisedPrice;

        public ProductDefinition(string id, bool isConsumable, string storeId)
        {
            this.id = id;
            this.isConsumable = isConsumable;
            this.storeId = storeId;
            this.localisedPrice = string.Empty;
        }
    }

    public class ProductSorter
    {
        #region Classes

        private class OrderedProduct
        {
            public int order;
            public Product product;

            public OrderedProduct(int order, Product product)
            {
                this.order = order;
                this.product = product;
            }
        }

        #endregion

        public readonly List<ProductDefinition> Definitions = new List<ProductDefinition>();
        public readonly Dictionary<string, Product> AllProducts = new Dictionary<string, Product>();

        /// <summary>
        /// Maps a store name to its products, each with the order parsed from the product info. For
        /// example, a stores entry "shop(3)" gives order 3 under "shop", while a plain "shop" gets
        /// the creator's default of 100000.
        /// </summary>
        private Dictionary<string, List<OrderedProduct>> _storeOrderer = new Dictionary<string, List<OrderedProduct>>();


        public ProductSorter()
        {
            
        }

        /// <summary>
        /// Converts a list of product infos to something more usable.
        /// 
        /// Uses the ProductCreator to determine how to parse each individual product info
        /// </summary>
        public void CreateProducts<T>(List<T> serverProducts, ProductCreator creator) where T : IProductInfo
        {
            if (serverProducts == null){ return; }

            for (int i = 0; i < serverProducts.Count; i++)
            {
                var pInfo = serverProducts[i];

                // Null entries are skipped, and so are products the creator cannot build; the
                // latter are logged as errors.
                if (pInfo == null) { continue; }

                var product = creator.CreateProduct(pInfo);
                if (product == null)
                {
                    Debug.LogError("Couldn't create product: " + pInfo.ProductId);
                    continue;
                }

                product.StoreId = creator.GetStoreId(pInfo.StoreIds);
                if (string.IsNullOrEmpty(product.StoreId))
                {
                    // The store id is the Value of the first parsed storeIds entry, so
                    // ["gem.pack(ios)"] gives "gem.pack". With no entries, the product id doubles
                    // as the store id.
                    product.StoreId = product.Id;
                }

                CacheDefinitions(product);
                SaveProduct(product, creator.GetStoreOrders(pInfo));
            }
        }

        protected virtual void CacheDefinitions(Product product)
        {
            // Only products priced in Currency.Fiat go to the billers. Virtual-currency products
            // never get a ProductDefinition.
            if (!product.IsPurchasable(Currency.Fiat))
            {
                return;
            }

            Definitions.Add(
                    new ProductDefinition(product.Id, product.IsConsumable, product.StoreId)
                );
        }

        private void SaveProduct(Product product, Dictionary<string, int> stores)
        {
            if (product == null) { return; }

            // Dictionary.Add throws ArgumentException if two products share an Id.
            AllProducts.Add(product.Id, product);

            // A product with no stores is still reachable through AllProducts but appears in no
            // store list.
            if (stores.Count == 0) { return; }

            // adding product to the store orderers
            foreach (var store in stores)
            {
                if (_storeOrderer.ContainsKey(store.Key))
                {
                    _storeOrderer[store.Key].Add(new OrderedProduct(store.Value, product));
                }
                else
                {
                    _storeOrderer.Add(store.Key, new List<OrderedProduct>() { new OrderedProduct(store.Value, product) });
                }
            }
        }

        /// <summary>
        /// Sorts the products based on the sort method. Returns list of products of type T. Will be empty
        /// if store is invalid
        /// </summary>
        public List<T> GetProductsList<T>(string store, SortMode sortMode) where T : Product
        {
            if (!_storeOrderer.ContainsKey(store))
            {
                return new List<T>();
            }

            switch (sortMode)
            {
                case SortMode.Explicit:
                    {
                        // The explicit and alphabetical sorts reorder the stored list in place, so
                        // the store's list keeps the last sort between calls. List.Sort is not
                        // stable, so products with equal keys may swap.
                        return SortByOrder<T>(_storeOrderer[store]);
                    }
                case SortMode.Alphabetical:
                    {
                        return SortByAlphabetical<T>(_storeOrderer[store]);
                    }
                case SortMode.Numerical:
                    {
                        // Numerical sorting works on a copy whose order comes from each id's last
                        // segment, so the stored order values are left untouched.
                        return SortByNumerically<T>(_storeOrderer[store]);
                    }
                case SortMode.None:
                    {
                        return OrderedToList<T>(_storeOrderer[store]);
                    }
                default:
                    {
                        // Any sort mode not listed falls back to alphabetical.
                        return SortByAlphabetical<T>(_storeOrderer[store]);
                    }
            }
        }

        public void AssignPrices(Dictionary<string, string> priceRegister)
        {
            // Only the currency code is logged; it plays no part in the assignment.
            Debug.Log(Biller.GetCurrencyCode());
            foreach (var record in priceRegister)
            {
                Product p = null;
                // Keys are matched against Product.Id, not StoreId, and unknown keys are ignored.
                if (!AllProducts.TryGetValue(record.Key, out p))
                {
                    continue;
                }
                p.SetLocalisedPrice(record.Value);
            }
        }

        private List<T> SortByOrder<T>(List<OrderedProduct> ordered) where T : Product
        {
            ordered.Sort((OrderedProduct p1, OrderedProduct p2) 
                            => { return p1.order.CompareTo(p2.order); });
            return OrderedToList<T>(ordered);
        }

        private List<T> SortByAlphabetical<T>(List<OrderedProduct> ordered) where T : Product
        {
            ordered.Sort((OrderedProduct p1, OrderedProduct p2) 
                            => { return string.Compare(p1.product.Id, p2.product.Id, System.StringComparison.OrdinalIgnoreCase); });
            return OrderedToList<T>(ordered);
        }

        private List<T> SortByNumerically<T>(List<OrderedProduct> ordered) where T : Product
        {
            List<OrderedProduct> numbered = new List<OrderedProduct>();
            for(int i = 0; i < ordered.Count; i++)
            {
                numbered.Add(new OrderedProduct(GetIdNum(ordered[i].product.Id), ordered[i].product));
            }

            return SortByOrder<T>(numbered);
        }

        private List<T> OrderedToList<T>(List<OrderedProduct> ordered) where T: Product
        {
            List<T> result = new List<T>();
            for (int i = 0; i < ordered.Count; i++)
            {
                // The as cast yields null for a product that is not a T, so the returned list can
                // contain nulls.
                result.Add(ordered[i].product as T);
            }
            return result;
        }

        /// <summary>
        /// Retrieves an integer from the last segment of the Id split by '.'.
        /// Returns -1 if it can't be parsed
        /// </summary>
        private int GetIdNum(string productId)
        {
            if (string.IsNullOrEmpty(productId))
            {
                return -1;
            }

            // For example, "coins.pack.50" gives 50, while "coins.big" gives -1 and sorts ahead of
            // every non-negative number.
            string[] ids = productId.Split('.');
            string lastId = ids[ids.Length - 1];
            int num = 0;
            if(int.TryParse(lastId, out num))
            {
                return num;
            }
            return -1;
        }
    }
}
