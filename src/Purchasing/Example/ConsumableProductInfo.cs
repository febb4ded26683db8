/*
 * Product-info extensions: a dual-priced base, a consumable with an amount, and a composite with
 * settable contents.
 */
using System.Collections.Generic;

namespace Purchasing.Example
{
  public interface IDualPricedProductInfo : IProductInfo
  {
    /// <summary>
    /// An implementing class can satisfy this and the hidden base StoreIds with one public
    /// property.
    /// </summary>
    new List<string> StoreIds { get; set; }
  }

  public interface IConsumableProductInfo : IDualPricedProductInfo
  {
    int Amount { get; }
  }

  public interface ICompositeProductInfo : IDualPricedProductInfo
  {
    List<string> Contents { get; set; }
  }
}
