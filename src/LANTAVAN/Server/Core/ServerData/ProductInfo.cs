/*
 * Product catalogue records read from Parse, one class for each kind of product. They share a
 * common base with the product id, display name, prices, stores and store ids. Composite products
 * add contents, an integer duration and an expiration list. Consumable products add a quantity.
 * Durable products add unlock conditions. Restaurant products add a country code, value, tier and
 * a category-data string. Each subclass carries its own ParseClassName, so each kind lives in its
 * own server class. The abstract base has no class name of its own.
 */
using System.Collections.Generic;
using Parse;

namespace LANTAVAN.Server.Core.ServerData
{
  /// <summary>
  /// Contents, Duration and Expiration are stored under capitalised keys, matching the keys used by
  /// the base class.
  /// </summary>
  [ParseClassName("CompositeProductInfo")]
  public class CompositeProductInfo : ProductInfo
  {
    public CompositeProductInfo()
    { }

    [ParseFieldName("Contents")]
    public IList<string> Contents
    {
      get { return GetProperty<IList<string>>("Contents"); }
      set { SetProperty(value, "Contents"); }
    }

    [ParseFieldName("Duration")]
    public int Duration
    {
      get { return GetProperty<int>("Duration"); }
      set { SetProperty(value, "Duration"); }
    }

    [ParseFieldName("Expiration")]
    public IList<string> Expiration
    {
      get { return GetProperty<IList<string>>("Expiration"); }
      set { SetProperty(value, "Expiration"); }
    }
  }

  [ParseClassName("ConsumableProductInfo")]
  public class ConsumableProductInfo : ProductInfo
  {
    public ConsumableProductInfo()
    { }

    [ParseFieldName("Quantity")]
    public int Quantity
    {
      get { return GetProperty<int>("Quantity"); }
      set { SetProperty(value, "Quantity"); }
    }
  }

  [ParseClassName("DurableProductInfo")]
  public class DurableProductInfo : ProductInfo
  {
    public DurableProductInfo()
    { }

    [ParseFieldName("UnlockConditions")]
    public IList<string> UnlockConditions
    {
      get { return GetProperty<IList<string>>("UnlockConditions"); }
      set { SetProperty(value, "UnlockConditions"); }
    }
  }

  /// <summary>
  /// Abstract, so only the named subclasses are ever created. The fields here appear on every
  /// product kind.
  /// </summary>
  public abstract class ProductInfo : ServerObject
  {
    public ProductInfo()
    {}

    [ParseFieldName("ProductId")]
    public string ProductId
    {
      get { return GetProperty<string>("ProductId"); }
      set { SetProperty(value, "ProductId"); }
    }

    [ParseFieldName("Name")]
    public string Name
    {
      get { return GetProperty<string>("Name"); }
      set { SetProperty(value, "Name"); }
    }

    [ParseFieldName("Prices")]
    public IList<string> Prices
    {
      get { return GetProperty<IList<string>>("Prices"); }
      set { SetProperty(value, "Prices"); }
    }

    [ParseFieldName("Stores")]
    public IList<string> Stores
    {
      get { return GetProperty<IList<string>>("Stores"); }
      set { SetProperty(value, "Stores"); }
    }

    /// <summary>
    /// Stored under the lowercase key "storeIds", unlike the capitalised keys of the other fields
    /// in this class. Queries on the server must use that exact key.
    /// </summary>
    [ParseFieldName("storeIds")]
    public IList<string> StoreIds
    {
      get { return GetProperty<IList<string>>("StoreIds"); }
      set { SetProperty(value, "StoreIds"); }
    }
  }

  /// <summary>
  /// Value and Tier are integers. CategoryData is kept as a single string rather than as structured
  /// fields.
  /// </summary>
  [ParseClassName("RestaurantProductInfo")]
  public class RestaurantProductInfo : ProductInfo
  {
    public RestaurantProductInfo()
    { }
    [ParseFieldName("CountryCode")]
    public string CountryCode
    {
      get { return GetProperty<string>("CountryCode"); }
      set { SetProperty(value, "CountryCode"); }
    }
    [ParseFieldName("Value")]
    public int Value
    {
      get { return GetProperty<int>("Value"); }
      set { SetProperty(value, "Value"); }
    }
    [ParseFieldName("Tier")]
    public int Tier
    {
      get { return GetProperty<int>("Tier"); }
      set { SetProperty(value, "Tier"); }
    }
    [ParseFieldName("CategoryData")]
    public string CategoryData
    {
      get { return GetProperty<string>("CategoryData"); }
      set { SetProperty(value, "CategoryData"); }
    }
  }
}
