/*
 * Product info of a durable (bought once) product, priced like the consumables.
 */
namespace Purchasing.Example
{
  public interface IDurableProductInfo : IDualPricedProductInfo
  {
  }
}
