/*
 * A token sequence that can be indexed by a key, giving another token sequence.
 */
using System.Collections.Generic;

namespace Newtonsoft.Json.Linq
{
    public interface IJEnumerable<T> : IEnumerable<T>
      where T : JToken
    {
        IJEnumerable<JToken> this[object key] { get; }
    }
}
