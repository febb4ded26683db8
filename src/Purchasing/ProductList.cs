/*
 * Builds the store catalogue and chooses which timed deal to show. Init has the sorter create
 * products from four info lists, then fills the public lists by category key. It then starts
 * billing and copies localized prices onto the products when billing answers. GetCurrentDeal loads
 * the deal history (deal id to expiry time) from the "Deals" file on first use. It returns a
 * still-running deal, or else activates a new one from a pool that depends on how many real-money
 * purchases the player has made. SetActiveDeal stores the new expiry, counts the deal in
 * PlayerPrefs "dealsShown" and writes the history back to disk.
 */
using System;
using System.Collections.Generic;
using BraleTix.Net;
using LANTAVAN.AssetLibrary;
using LANTAVAN.Server;
using LANTAVAN.Server.Core.LocalData;
using UnityEngine;
using LANTAVAN.Localization;
using UserInterface.System;

namespace Purchasing
{
    public static class ProductList
    {
        /// <summary>
        /// Public lists below are replaced by Init and hold placeholder data until then.
        /// </summary>
        private static Dictionary<string, Product> _standinCachedProducts;

		public static List<RestaurantCategory> RestaurantCatergories = RestaurantProductsStandIn.RestaurantCategories;
        public static List<PremiumCurrencyProduct> DiamondProducts = new List<PremiumCurrencyProduct>();

        public static List<StoreProduct> FireworkBoosterProducts = new List<StoreProduct>();
        public static List<StoreProduct> MatchboxBoosterProducts = new List<StoreProduct>();
        public static List<StoreProduct> MultiBoosterProducts = new List<StoreProduct>();
        public static List<StoreProduct> PotBoosterProducts = new List<StoreProduct>();
        public static List<StoreProduct> SpatulaBoosterProducts = new List<StoreProduct>();
        public static List<StoreProduct> AirdropBoosterProducts = new List<StoreProduct>();
        public static List<StoreProduct> SwapBoosterProducts = new List<StoreProduct>();
        public static List<StoreProduct> BlowtorchBoosterProducts = new List<StoreProduct>();
        public static List<StoreProduct> BurnerBoosterProducts = new List<StoreProduct>();

        public static List<GroupedProduct> AllDeals = new List<GroupedProduct>();
        public static List<GroupedProduct> SmallDeals = new List<GroupedProduct>();
        public static List<GroupedProduct> LargeDeals = new List<GroupedProduct>();

        private static GroupedProduct _currentDeal;
        private static Dictionary<string, DateTime> _deals = null;

        private static ProductSorter _sorter = new ProductSorter();
        private static Dictionary<string, Product> AllProducts { get { return _sorter.AllProducts; } }

        public static void Init(
            List<ConsumableProductInfo> consumableInfo,
            List<DurableProductInfo> durableInfo,
            List<CompositeProductInfo> compositeInfo,
			List<RestaurantProductInfo> restaurantInfo)
        {

            // Composite products are created last.
            _sorter = new ProductSorter();
            _sorter.CreateProducts(consumableInfo, new ConsumableProductCreator());
            _sorter.CreateProducts(durableInfo, new DurableProductCreator());
            _sorter.CreateProducts(restaurantInfo, new RestaurantProductCreator());
            _sorter.CreateProducts(compositeInfo, new CompositeProductCreator());

            CreateProductLists();

            // Prices are only known after billing answers, so AssignPrices runs in the callback
            // rather than right away.
            Biller.Init(
                _sorter.Definitions,
                (state, definitions) =>
                {
                    AssignPrices(definitions);
                });
        }

        private static void CreateProductLists()
        {
			CreateCategories ();

            DiamondProducts = _sorter.GetProductsList<PremiumCurrencyProduct>("Diamond", SortMode.Numerical);

            FireworkBoosterProducts = _sorter.GetProductsList<StoreProduct>("FireworkB", SortMode.Numerical);
            MatchboxBoosterProducts = _sorter.GetProductsList<StoreProduct>("MatchboxB", SortMode.Numerical);
            MultiBoosterProducts = _sorter.GetProductsList<StoreProduct>("MultiB", SortMode.Numerical);
            PotBoosterProducts = _sorter.GetProductsList<StoreProduct>("PotB", SortMode.Numerical);
            SpatulaBoosterProducts = _sorter.GetProductsList<StoreProduct>("SpatulaB", SortMode.Numerical);
            AirdropBoosterProducts = _sorter.GetProductsList<StoreProduct>("AirdropB", SortMode.Numerical);
            SwapBoosterProducts = _sorter.GetProductsList<StoreProduct>("SwapB", SortMode.Numerical);
            BlowtorchBoosterProducts = _sorter.GetProductsList<StoreProduct>("BlowtorchB", SortMode.Numerical);
            BurnerBoosterProducts = _sorter.GetProductsList<StoreProduct>("BurnerB", SortMode.Numerical);

            CreateDeals();
        }

        private static void CreateDeals()
        {
            SmallDeals = _sorter.GetProductsList<GroupedProduct>("PublicDeal1", SortMode.None);
            LargeDeals = _sorter.GetProductsList<GroupedProduct>("PublicDeal2", SortMode.None);

            AllDeals = new List<GroupedProduct>();
            AllDeals.AddRange(SmallDeals);
            AllDeals.AddRange(LargeDeals);

            // A remembered deal whose id is no longer in the catalogue is dropped.
            if (_currentDeal != null)
            {
                if (GetProduct(_currentDeal.Id) == null)
                {
                    _currentDeal = null;
                }
            }
        }

        public static GroupedProduct GetCurrentDeal()
        {
            if (_deals == null)
            {
                LoadDeals();
            }
            // The remembered deal is kept until it expires or is bought.
            if (_currentDeal != null && !_currentDeal.IsExpired() && !_currentDeal.IsPurchased())
            {
                return _currentDeal;
            }

            var nonChosenOptions = new List<GroupedProduct>();

            var lastExpiryTime = NetManager.Instance.ServerTimeUTC;
            GroupedProduct potentialDeal = null;

            // This loop resumes any deal whose stored expiry is still in the future, as long as it
            // is unbought and its bundle is downloaded. As it goes, it also copies the stored
            // expiry onto each known deal.
            for (int i = 0; i < AllDeals.Count; i++)
            {
                if (_deals.ContainsKey(AllDeals[i].Id))
                {
                    var term = _deals[AllDeals[i].Id];
                    AllDeals[i].ExpirationDate = term;
                    if (NetManager.Instance.ServerTimeUTC < term && !AllDeals[i].IsPurchased() &&
                        AllDeals[i].IsDownloaded())
                    {
                        _currentDeal = AllDeals[i];
                        _currentDeal.ExpirationDate = term;
                        return _currentDeal;
                    }
                }
            }

            // No deal is running, so a new one is chosen from the pool.
            var current = GetCurrentDealPool();

            for (int i = 0; i < current.Count; i++)
            {
                if (!current[i].IsDownloaded())
                {
                    continue;
                }

                if (_deals.ContainsKey(current[i].Id))
                {
                    if (current[i].ShowOnce())
                    {
                        continue;
                    }

                    var previousExpirationTime = _deals[current[i].Id];
                    // lastExpiryTime starts at the current server time, so only deals whose stored
                    // expiry has passed qualify, and the one that expired longest ago wins.
                    if (previousExpirationTime < lastExpiryTime)
                    {
                        potentialDeal = current[i];
                        lastExpiryTime = previousExpirationTime;
                    }
                }
                else
                {
                    nonChosenOptions.Add(current[i]);
                }
            }

            // Deals never shown before take priority over reused ones.
            if (nonChosenOptions.Count > 0)
            {
                if (PlayerPrefs.GetInt("dealsShown") == 0)
                {
                    // On the very first deal, the starter pack is used if the catalogue has it.
                    var startDeal = GetProduct<GroupedProduct>("hb.comp.starterpacksmall");
                    if (startDeal != null)
                    {
                        SetActiveDeal(startDeal);
                        return _currentDeal;
                    }
                }
                SetActiveDeal(nonChosenOptions[UnityEngine.Random.Range(0, nonChosenOptions.Count)]);
            }
            else if (potentialDeal != null)
            {
                SetActiveDeal(potentialDeal);
            }

            // If there was nothing to pick, this returns whatever _currentDeal still holds, which
            // may be null.
            return _currentDeal;
        }

        private static List<GroupedProduct> GetCurrentDealPool()
        {
            var dealsShown = PlayerPrefs.GetInt("dealsShown");
            var lastPoolVer = PlayerPrefs.GetInt("lastDealPool");
            var purchase = WalletAssistant.FiatReceipts.Count;

            // With fewer than 3 purchases, deals alternate so that every third one is large.
            // Example: dealsShown values 0 and 1 give small deals, then (2+1)%3==0 gives a large
            // one.
            if (purchase < 3)
            {
                return (dealsShown + 1) % 3 == 0 ? LargeDeals : SmallDeals;
            }

            // This runs once, on the first call after reaching 3 purchases. It forgets the history
            // of all deals except the show-once ones, so the others count as unseen again. The
            // pruned history reaches disk only at the next SetActiveDeal.
            if (lastPoolVer == 0)
            {
                var showOnceDeals = new Dictionary<string, DateTime>();
                foreach (var kvp in _deals)
                {
                    var deal = GetProduct<GroupedProduct>(kvp.Key);
                    if (deal == null)
                        continue;
                    if (deal.ShowOnce())
                    {
                        showOnceDeals.Add(deal.Id, kvp.Value);
                    }
                }
                _deals = showOnceDeals;
                PlayerPrefs.SetInt("lastDealPool", 1);
            }

            return AllDeals;
        }

        /// <summary>
        /// This only updates deals already in the history and does not write to disk.
        /// </summary>
        public static void SetDealExpired(GroupedProduct product)
        {
            if (!_deals.ContainsKey(product.Id))
            {
                return;
            }
            _deals[product.Id] = product.ExpirationDate;
        }

        private static void LoadDeals()
        {
            if (LANTAVAN.Utilities.FileIO.FileExists("Deals", string.Empty))
            {
                _deals = LANTAVAN.Utilities.FileIO.Deserialize<Dictionary<string, DateTime>>(
                    LANTAVAN.Utilities.FileIO.ReadFromDisk<string>("Deals", string.Empty));
            }
            else
            {
                _deals = new Dictionary<string, DateTime>();
            }
        }

        private static void SetActiveDeal(GroupedProduct product)
        {
            // The deal runs for its Duration from the current server time.
            var end = NetManager.Instance.ServerTimeUTC + product.Duration;
            if(_deals.ContainsKey(product.Id))
                _deals[product.Id] = end;
            else
                _deals.Add(product.Id, end);
            _currentDeal = product;
            _currentDeal.ExpirationDate = end;

            // This counter drives the small/large alternation and the first-deal starter pack.
            PlayerPrefs.SetInt("dealsShown", PlayerPrefs.GetInt("dealsShown") + 1);
            LANTAVAN.Utilities.FileIO.WriteToDisk(LANTAVAN.Utilities.FileIO.SerializeToString(_deals), "Deals", string.Empty);
        }

        private static void AssignPrices(List<ProductDefinition> definitions)
        {
            for (int i = 0; i < definitions.Count; i++)
            {
                // Definitions for ids that are not in the catalogue are ignored.
                if (AllProducts.ContainsKey(definitions[i].id))
                {
                    AllProducts[definitions[i].id].SetLocalisedPrice(definitions[i].localisedPrice);
                }
            }
            AnalyticsMediator.SetCurrencyCode(Biller.GetCurrencyCode());
        }

		private static void CreateCategories() {
			List<RestaurantCategory> categories = new List<RestaurantCategory> ();

			// The categories are built in this order, and each name is the sorter key for its
			// products.
			List<string> categoryNames = new List<string> {
				"Theme",
				"MaitreD",
				"Floor",
				"Window",
				"Light",
				"Table",
				"Props",
				"Feature"
			};

            for (int i = 0; i < categoryNames.Count; i++)
            {
                categories.Add(new RestaurantCategory(categoryNames[i], _sorter.GetProductsList<RestaurantProduct>(categoryNames[i], Purchasing.SortMode.None)));
            }

			RestaurantCatergories = categories;
		}

		public static Product GetProduct(string id)
	    {
	        return GetProduct<Product>(id);
	    }

		/// <summary>
		/// This logs and returns null when the sorter is missing, nothing has been created yet, or
		/// the id is unknown. It returns null without logging when the product is not of type T.
		/// </summary>
		public static T GetProduct<T>(string id) where T : Product
		{
		    if (_sorter == null)
		    {
                Debug.LogError("Product sorter is null");
		        return null;
		    }

		    if (AllProducts == null || AllProducts.Count == 0)
		    {
		        Debug.LogError("Products have not been created yet");
                return null;
		    }

		    if (!AllProducts.ContainsKey(id))
		    {
                Debug.LogError("Product not found: " + id);
		        return null;
		    }

		    return AllProducts[id] as T;
		}


        public static void PurchaseResultPopup(
            PurchaseResult result,
            Receipt receipt)
        {
            GenericPopup popup = null;

            // A result outside these three cases spawns no popup.
            switch (result)
            {
                case PurchaseResult.Succeeded:
                    popup = new GenericPopup(
                        "purchaseSuccessTitle",
                        "purchaseSuccessBody",
                        CloseTrigger.HandleSelf)
                        .AddButton("purchaseResultButton", ButtonStyle.Confirm, null);
                    AudioController.Instance.PlayRandomFromGroup("PurchaseGroup", 0f);
                    break;

                case PurchaseResult.Failed:
                    popup = new GenericPopup(
                        "purchaseFailTitle",
                        string.Format(LocalizationMediator.Localize("purchaseFailBody"), receipt.error),
                        CloseTrigger.HandleSelf)
                        .AddButton("purchaseResultButton", ButtonStyle.Confirm, null);
                    break;

                case PurchaseResult.Cancelled:
                    popup = new GenericPopup(
                        "purchaseCancelTitle",
                        "purchaseCancelBody",
                        CloseTrigger.HandleSelf)
                        .AddButton("purchaseResultButton", ButtonStyle.Confirm, null);
                    break;
            }
            if (popup != null)
            {
                PopupMachine.Spawn(popup, true);
            }
        }
    }
}
