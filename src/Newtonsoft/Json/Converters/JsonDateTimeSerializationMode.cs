/*
 * Lists four date-time kinds: Local, Utc, Unspecified and RoundtripKind.
 */
using Newtonsoft.Json.Utilities;

namespace Newtonsoft.Json.Converters
{
  public enum JsonDateTimeSerializationMode
  {
    Local,
    Utc,
    Unspecified,
    RoundtripKind
  }
}
