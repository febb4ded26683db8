/*
 * Store billing contract: Init takes product definitions and answers with a BillerState and a
 * product list. Purchase answers through OnPurchased with a result, a receipt and an error string.
 * The currency code and durable purchases are read directly.
 */
using System;
using System.Collections.Generic;

namespace Purchasing
{
  public enum BillerState
  {
    Uninitialised,
    Loading,
    Ready,
    Failed
  }

  public enum PurchaseResult
  {
    Succeeded,
    Failed,
    Cancelled,
    /// <summary>
    /// CantAfford is a separate outcome from Failed and Cancelled.
    /// </summary>
    CantAfford
  }

  public enum Currency
  {
    Fiat,
    None,
    Premium,
    Standard
  }

  /// Callback definition in a library that uses Store Purchase transactions
  public delegate void OnPurchased(PurchaseResult result, string receipt, string error);

  public interface IBill
  {
    void Init(List<ProductDefinition> products, Action<BillerState, List<ProductDefinition>> callback);
    void Purchase(string productId, OnPurchased callback);
    string GetCurrencyCode();
    List<string> DurablePurchases();
  }
}
