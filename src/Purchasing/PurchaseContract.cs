/*
 * Supplies the purchasing setup: it maps a payment currency to a transaction type, holds the
 * virtual currency accounts and gives out the platform billing wrapper. Fiat maps to
 * FiatTransaction, Premium and Standard map to VirtualTransaction, and any other currency throws.
 * Only Premium and Standard have accounts, so Bank calls for other currencies log an error.
 */
using System;
using System.Collections.Generic;

namespace Purchasing
{
    public class PurchaseContract : IPurchaseContract
    {
        private Dictionary<Currency, CurrencyAccount> _virtualAccounts;

        public Transaction GetTransaction(Currency currency, Product product)
        {
            switch (currency)
            {
                case Currency.Fiat:
                    return new FiatTransaction(product);
                case Currency.Premium:
                    return new VirtualTransaction(product, Currency.Premium);
                case Currency.Standard:
                    return new VirtualTransaction(product, Currency.Standard);
                default:
                    throw new Exception(string.Format("Transaction not found for currency {0}", currency));
            }
        }

        public Dictionary<Currency, CurrencyAccount> VirtualAccounts
        {
            get
            {
                if (_virtualAccounts == null)
                {
                    // The accounts are created once per contract and reused after that.
                    _virtualAccounts = new Dictionary<Currency, CurrencyAccount>
                    {
                        {Currency.Premium, new PremiumCurrencyAccount()},
                        {Currency.Standard, new StandardCurrencyAccount()}
                    };
                }


                return _virtualAccounts;
            }
        }

        public IBill Biller
        {
            // Each access builds a new wrapper.
            get { return new FenreNixPurchasingWrapper(); }
        }
    }
}
