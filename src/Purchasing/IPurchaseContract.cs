/*
 * Internal purchase contract: a Transaction per currency and product, virtual accounts keyed by
 * Currency, and the biller.
 */
using System.Collections.Generic;
using Purchasing;

namespace Purchasing
{
  internal interface IPurchaseContract
  {
    Transaction GetTransaction(Currency currency, Product product);
    Dictionary<Currency, CurrencyAccount> VirtualAccounts { get; }
    IBill Biller { get; }
  }
}
