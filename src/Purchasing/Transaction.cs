/*
 * Defines how a purchase is carried out for one product. FiatTransaction goes through the platform
 * biller by store id, and VirtualTransaction debits in-game currency through Bank. Each builds its
 * Receipt before purchasing, fills in error or store data from the result, and then calls the
 * callback.
 */
using UnityEngine;
using LANTAVAN;

namespace Purchasing
{
    public abstract class Transaction
    {
        public Transaction(Product product)
        {
            Product = product;
        }

        public Product Product
        {
            get;
            protected set;
        }

        protected abstract Receipt CreateReceipt();

        public abstract void Purchase(System.Action<PurchaseResult, Receipt> callback);
    }

    public class FiatTransaction : Transaction
    {
        public FiatTransaction(Product product) : base(product)
        {

        }

        protected override Receipt CreateReceipt()
        {
            // Fiat receipts are keyed by StoreId and carry the localised price text set through
            // SetLocalisedPrice.
            return new Receipt(Product.StoreId, Product.LocalisedPrice, Currency.Fiat, string.Empty, string.Empty);
        }

        public override void Purchase(System.Action<PurchaseResult, Receipt> callback)
        {
            var receipt = CreateReceipt();
            Biller.Purchase(Product.StoreId,
                    (PurchaseResult result, string rec, string error) =>
                    {
                        switch (result)
                        {
                            case PurchaseResult.Succeeded:
                                {
                                    try
                                    {
                                        // Expects an outer JSON object whose Payload value is
                                        // itself JSON with json and signature keys. Any missing
                                        // key or parse error lands in the catch, which stores the
                                        // whole raw receipt instead.
                                        var json = LANTAVAN.Utilities.FileIO.Deserialize<System.Collections.Generic.Dictionary<string, string>>(rec);
                                        var payload = json["Payload"];
                                        var payloadDict = LANTAVAN.Utilities.FileIO.Deserialize<System.Collections.Generic.Dictionary<string, string>>(payload);
                                        var jsonVal = payloadDict["json"];
                                        var sig = payloadDict["signature"];
                                        receipt.storeReciept = jsonVal;
                                        receipt.signature = sig;
                                    }
                                    catch (System.Exception e)
                                    {
                                        Debug.LogWarning("Receipt Exception: " + e.Message);
                                        receipt.storeReciept = rec;
                                    }
                                    break;
                                }
                            case PurchaseResult.Failed:
                                {
                                    receipt.error = error;
                                    break;
                                }
                        }
                        // Results other than Succeeded and Failed leave the receipt untouched, and
                        // the callback is not null-checked.
                        callback(result, receipt);
                    });
        }
    }
    
    public class VirtualTransaction : Transaction
    {
        private Currency _currency;

        public VirtualTransaction(Product product, Currency currency) : base(product)
        {
            _currency = currency;
        }

        protected override Receipt CreateReceipt()
        {
            return new Receipt(Product.Id, Product.GetPrice(_currency), _currency, string.Empty, string.Empty);
        }

        public override void Purchase(System.Action<PurchaseResult, Receipt> callback)
        {
            if (!Product.IsPurchasable(_currency))
            {
                // Throws instead of calling back, so callers must check IsPurchasable first.
                throw new System.Exception(string.Format("Currency Mismatch: {0} does not contain a price for currency {1}"
                                                                , Product.Id
                                                                , _currency));
            }

            var receipt = CreateReceipt();
            // Bank.DebitCurrency decides affordability. A false return is reported as CantAfford
            // with an error naming the currency.
            if (Bank.DebitCurrency(_currency, Product.Price(_currency)))
            {
                // The callback runs before the analytics event fires, so an exception in the
                // callback skips the analytics.
                callback(PurchaseResult.Succeeded, receipt);
                string tag = string.Empty;
                BoosterProduct bp = Product as BoosterProduct;
                if (bp != null)
                {
                    // The analytics tag is the booster type for booster products and the runtime
                    // type name for everything else.
                    tag = bp.BoosterType.ToString();
                }
                else
                {
                    tag = Product.GetType().ToString();
                }

                AnalyticsMediator.FireSpentCurrency(_currency.ToString(), Product.Price(_currency), Product.Id, tag);
                
            }
            else
            {
                receipt.error = "Didn't have enough "  + _currency;
                callback(PurchaseResult.CantAfford, receipt);
            }
        }
    }
}
