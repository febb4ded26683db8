/*
 * Option enums for Json.NET serialization: formatting, reference loops, missing members, object
 * creation, reference preservation, type names, default and null values, constructor access and
 * member opt-in or opt-out.
 */
using System;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Utilities;

namespace Newtonsoft.Json
{
  public enum Required
  {
    Default,
    AllowNull,
    Always
  }

  public enum Formatting
  {
    None,
    Indented
  }

  public enum ReferenceLoopHandling
  {
    Error,
    Ignore,
    Serialize
  }

  public enum MissingMemberHandling
  {
    Ignore,
    Error
  }

  public enum ObjectCreationHandling
  {
    Auto,
    Reuse,
    Replace
  }

  /// <summary>
  /// All (3) is Objects (1) combined with Arrays (2).
  /// </summary>
  [Flags]
  public enum PreserveReferencesHandling
  {
    None = 0,
    Objects = 1,
    Arrays = 2,
    All = 3
  }

  /// <summary>
  /// All (3) combines Objects (1) and Arrays (2) but not Auto (4), so testing All against Auto
  /// yields no shared bits.
  /// </summary>
  [Flags]
  public enum TypeNameHandling
  {
    None = 0,
    Objects = 1,
    Arrays = 2,
    Auto = 4,
    All = 3
  }

  /// <summary>
  /// IgnoreAndPopulate (3) is Ignore (1) combined with Populate (2).
  /// </summary>
  [Flags]
  public enum DefaultValueHandling
  {
    Include = 0,
    Ignore = 1,
    Populate = 2,
    IgnoreAndPopulate = 3
  }

  public enum NullValueHandling
  {
    Include,
    Ignore
  }

  public enum ConstructorHandling
  {
    Default,
    AllowNonPublicDefaultConstructor
  }

  public enum MemberSerialization
  {
    OptOut,
    OptIn
  }
}
