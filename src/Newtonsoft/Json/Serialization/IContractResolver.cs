/*
 * Resolves the JsonContract for a given Type, with one method.
 */
using System;

namespace Newtonsoft.Json.Serialization
{
  public interface IContractResolver
  {
    JsonContract ResolveContract(Type type);
  }
}
