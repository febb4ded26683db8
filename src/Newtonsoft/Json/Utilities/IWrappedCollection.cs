/*
 * A non-generic list that also exposes, as an object, the collection it wraps.
 */
namespace Newtonsoft.Json.Utilities
{
  internal interface IWrappedCollection : System.Collections.IList
  {
    object UnderlyingCollection { get; }
  }

}
