using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Purchasing
{
    /// <summary>
    /// A base class for products.
    /// 
    /// Extend this base class for specific behvaiours and forms (EG: CurrencyProduct)
    /// </summary>
    public abstract class Product
    {
        public abstract void Apply();

        public Product(string id, string name, bool isConsumable, Dictionary<Currency, int> prices)
        {
            Id = id;
            Name = name;
            IsConsumable = isConsumable;
            Prices = prices;
        }

        /// <summary>
        /// Unique ID for the product
        /// </summary>
        public string Id 
        { 
            get; 
            private set;
        }

        /// <summary>
        /// Store ID for the product (if any)
        /// </summary>
        public string StoreId 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Name for the product
        /// </summary>
        public string Name 
        { 
            get;
            protected set;
        }

        /// <summary>
        /// flag to determine if product is one time use
        /// </summary>
        public bool IsConsumable 
        { 
            get;
            protected set;
        }

        /// <summary>
        /// The range of currencies to which this product can be purchased in
        /// </summary>
        public Dictionary<Currency, int> Prices 
        { 
            get;
            protected set;
        }

        /// <summary>
        /// The localised price of the product
        /// </summary>
        public string LocalisedPrice
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the display name for the product
        /// </summary>
        public virtual string GetDisplayName()
        {
            return Name;
        }

        /// <summary>
        /// Gets default currency for this product
        /// </summary>
        public Currency GetDefaultCurrency()
        {
            if (Prices == null || Prices.Count == 0)
            {
                return Currency.None;
            }
            return Prices.Keys.FirstOrDefault();
        }

        /// <summary>
        /// Flag to determine if product has been acquired
        /// </summary>
        public virtual bool IsPurchased()
        {
            return false;
        }

        /// <summary>
        /// Determines whether product can be purchased with passed in currency
        /// </summary>
        public bool IsPurchasable(Currency currency)
        {
            return Prices != null && Prices.ContainsKey(currency);
        }

        /// <summary>
        /// Gets price of product in default currency
        /// </summary>
        public virtual int DefaultPrice()
        {
            int price = 0;
            if(Prices.TryGetValue(GetDefaultCurrency(), out price))
            {
                return price;
            }
            return 0;
        }

        /// <summary>
        /// Gets price of product in the passed in currency
        /// </summary>
        public virtual int Price(Currency currency)
        {
            if (!IsPurchasable(currency))
            {
                Debug.LogError(string.Format("Product {0} not purchasable with currency {1}\n use IsPurchasable() first", Id, currency));
                return int.MaxValue;
            }

            return Prices[currency];
        }

        public virtual string GetPrice(Currency currency)
        {
            if (!IsPurchasable(currency))
            {
                Debug.LogError(string.Format("Product {0} does not contains a price for {1}\n use IsPurchasable() first", Id, currency));
                return string.Empty;
            }

            return Prices[currency].ToString();
        }

        /// <summary>
        /// Sets a price in a currency
        /// </summary>
        public void SetPrice(Currency currency, int price)
        {
            Prices[currency] = price;
        }

        /// <summary>
        /// Sets a localised price (fiat cost)
        /// </summary>
        public void SetLocalisedPrice(string price)
        {
            LocalisedPrice = price;
        }
    }

    /// <summary>
    /// A product that can be unlocked
    /// </summary>
    public abstract class UnlockableProduct : Product
    {
        public enum UnlockCondition
        {
            None = 0,
            Implicit = 1
        }

        protected Dictionary<UnlockCondition, int> _unlockConditions;

        protected UnlockableProduct(string id, string name, bool isConsumable, Dictionary<Currency, int> prices, Dictionary<UnlockCondition, int> unlockConditions)
            : base(id, name, isConsumable, prices)
        {
            _unlockConditions = unlockConditions;
        }

        public bool UnlockedViaProgress()
        {
            foreach(var condition in _unlockConditions)
            {
                if(UnlockedViaProgress(condition.Key, condition.Value))
                {
                    return true;
                }
            }

            return false;
        }

        public override bool IsPurchased()
        {
            return UnlockedViaProgress();
        }

        /// <summary>
        /// Determines if an unlock condition has been met
        /// </summary>
        public bool UnlockedViaProgress(UnlockCondition condition, int value)
        {
            switch (condition)
            {
                case UnlockCondition.None:
                    {
                        return false;
                    }
                case UnlockCondition.Implicit:
                    {
                        return true;
                    }

            }
            return false;
        }
    }
}
