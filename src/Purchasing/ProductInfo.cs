/*
 * Product description by id, name and lists of prices, stores and settable store ids, plus four
 * sort modes.
 */
using System.Collections.Generic;

namespace Purchasing
{
  public interface IProductInfo
  {
    string ProductId { get; }
    string Name { get; }
    List<string> Prices { get; }
    List<string> Stores { get; }
    List<string> StoreIds { get; set; }
  }

  public enum SortMode
  {
    Explicit,
    Alphabetical,
    Numerical,
    None
  }
}
