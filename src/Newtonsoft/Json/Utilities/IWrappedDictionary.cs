/*
 * A non-generic dictionary that also exposes, as an object, the dictionary it wraps.
 */
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
  internal interface IWrappedDictionary : System.Collections.IDictionary
  {
    object UnderlyingDictionary { get; }
  }
}
