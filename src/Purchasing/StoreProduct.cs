/*
 * Defines the store product hierarchy. StoreProduct supplies the icon, a localized name and a
 * purchased check based on the wallet's durable purchases. DownloadableProduct adds a check for
 * its asset bundle. ConsumableProduct carries an Amount that can be filled into the display name.
 * Each concrete consumable's Apply grants its effect: currency products credit the Bank and report
 * to analytics, and the lives products call LifeTracker.
 */
using System.Collections.Generic;
using UnityEngine;
using LANTAVAN.Localization;
using LANTAVAN.AssetLibrary;
using LANTAVAN.Server;

namespace Purchasing
{
    public abstract class StoreProduct: Product
    {
		protected StoreProduct(string id, string name, bool isConsumable, Dictionary<Currency, int> prices)
			: base(id, name, isConsumable, prices)
		{
		}


        public virtual string GetIconName()
        {
            // Example: id "pack1" gives the resource name "pack1_Icon", which both icon loaders
            // use.
            return string.Format("{0}_Icon", Id);
        }

        public override string GetDisplayName()
        {
            return LocalizationMediator.Localize(Name);
        }

        public override bool IsPurchased()
        {
            return WalletAssistant.DurablePurchases.Contains(Id);
        }

        public virtual Sprite GetIcon()
        {
            return Resources.Load<Sprite>(GetIconName());
        }

        public virtual GameObject GetIconObj()
        {
            return Resources.Load<GameObject>(GetIconName());
        }
    }

    public abstract class DownloadableProduct : StoreProduct
    {
        protected DownloadableProduct(string id, string name, bool isConsumable, Dictionary<Currency, int> prices) : base(id, name, isConsumable, prices)
        {
        }

        public virtual string BundleName
        {
            // By default the bundle shares the product's id.
            get { return Id; }
        }

        public virtual bool IsDownloaded()
        {
            return AssetLibraryAssistant.BundleExists(BundleName);
        }

        /// <summary>
        /// This does nothing here; subclasses may override it.
        /// </summary>
        public virtual void Download()
        {
        }
    }

    public abstract class CurrencyProduct : ConsumableProduct
    {
 		public CurrencyProduct(string id, string name, Dictionary<Currency, int> prices, int amount, Currency currency)
			: base(id, name, prices, amount)
        {
            Currency = currency;
        }

        public Currency Currency { get; private set; }

        public override void Apply()
        {
            Bank.CreditCurrency(Currency, Amount);
            // The grant is reported to analytics with "IAP" as its source.
            AnalyticsMediator.FireReceivcedCurrency(Currency.ToString(), Amount, Id, "IAP");
        }
    }


    public class PremiumCurrencyProduct: CurrencyProduct
    {
        public PremiumCurrencyProduct(string id, string name, Dictionary<Currency, int> prices, int amount)
			: base(id, name, prices, amount, Currency.Premium)
        {
        }
    }

    public class StandardCurrencyProduct : CurrencyProduct
    {
        public StandardCurrencyProduct(string id, string name, Dictionary<Currency, int> prices, int amount)
            : base(id, name, prices, amount, Currency.Standard)
        {
        }
    }

    public abstract class ConsumableProduct : StoreProduct
    {
		protected ConsumableProduct(string id, string name, Dictionary<Currency, int> prices, int amount)
			: base(id, name, true, prices)
		{
            Amount = amount;
		}

        public int Amount { get; private set; }

        public override string GetDisplayName()
        {
            var name = base.GetDisplayName();
            // A name with placeholders gets Amount filled in. Example: "{0} Diamonds" with Amount
            // 100 becomes "100 Diamonds".
            if (!name.Contains("{"))
            {
                return name;
            }
            return string.Format(name, Amount);
        }
    }

    public class RefillLivesProduct : ConsumableProduct
    {
		/// <summary>
		/// The amount is fixed at 1 because a refill has no quantity.
		/// </summary>
		public RefillLivesProduct(string id, string name, Dictionary<Currency, int> prices)
			: base(id, name, prices, 1)
        {
        }

        public override void Apply()
        {
            // With no LifeTracker present, the purchase applies nothing.
            if (!LifeTracker.Instance)
            {
                return;
            }
            LifeTracker.Instance.RefillLives();
        }
    }

    public class InfiiteLivesProduct : ConsumableProduct
    {
        public InfiiteLivesProduct(string id, string name, Dictionary<Currency, int> prices, int amount)
            : base(id, name, prices, amount)
        {
        }

        public override void Apply()
        {
            // Amount is read as hours, so an Amount of 2 gives two hours of unlimited lives.
            LifeTracker.SetUnlimitedTimeOut(new System.TimeSpan(Amount, 0,0));
        }
    }
}
