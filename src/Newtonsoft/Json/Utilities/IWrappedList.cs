/*
 * A non-generic list that also exposes, as an object, the list it wraps.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
  internal interface IWrappedList : System.Collections.IList
  {
    object UnderlyingList { get; }
  }

}
