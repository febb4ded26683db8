/*
 * Exposes as a Type the metadata class named by an attribute.
 */
using System;

namespace Newtonsoft.Json.Serialization
{
  internal interface IMetadataTypeAttribute
  {
    Type MetadataClassType { get; }
  }
}
