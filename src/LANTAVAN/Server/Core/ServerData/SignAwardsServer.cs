/*
 * Server record of a sign-in award setup, stored in the Parse class "SignAwards". It has an id, an
 * integer type and platform code, start and end values held as 64-bit integers, a list of awards,
 * and a list of re-sign demands. It can be built from a SignAwardsLocal or from raw values. Both
 * constructors build fresh lists rather than passing the caller's lists through. Both also turn a
 * missing list into an empty one.
 */
using System;
using System.Collections.Generic;
using MsgPack;
using Parse;
using LANTAVAN.Server.Core.LocalData;

namespace LANTAVAN.Server.Core.ServerData
{
  [ParseClassName("SignAwards")]
  public class SignAwardsServer : ServerObject
  {
    public SignAwardsServer()
    {}

    public SignAwardsServer(SignAwardsLocal signAwards)
    {
      SignId = signAwards.SignId;
      Type = signAwards.Type;
      PlatOS = signAwards.PlatOS;
      Start = signAwards.Start;
      End = signAwards.End;
      // A new List is built from the local list, so later changes to the local awards do not
      // change this object's list. A null source becomes an empty list, so readers never see null
      // here after construction.
      Awards = signAwards.Awards != null ? new List<object>(signAwards.Awards) : new List<object>();
      ReSignDemand = signAwards.ReSignDemand != null ? new List<object>(signAwards.ReSignDemand) : new List<object>();
    }

    /// <summary>
    /// Takes the same values as the local-object constructor and applies the same copy and
    /// null-to-empty rule to both lists.
    /// </summary>
    public SignAwardsServer(int signId, int type, int platOS, Int64 start, Int64 end, List<object> awards, List<object> resignDemand)
    {
      SignId = signId;
      Type = type;
      PlatOS = platOS;
      Start = start;
      End = end;
      Awards = awards != null ? new List<object>(awards) : new List<object>();
      ReSignDemand = resignDemand != null ? new List<object>(resignDemand) : new List<object>();
    }

    [ParseFieldName("signId")]
    public int SignId
    {
      get { return GetProperty<int>("SignId"); }
      set { SetProperty(value, "SignId"); }
    }

    [ParseFieldName("type")]
    public int Type
    {
      get { return GetProperty<int>("Type"); }
      set { SetProperty(value, "Type"); }
    }

    [ParseFieldName("platOS")]
    public int PlatOS
    {
      get { return GetProperty<int>("PlatOS"); }
      set { SetProperty(value, "PlatOS"); }
    }

    /// <summary>
    /// Start and End are stored under capitalised keys, unlike the lowercase keys of the other
    /// fields in this class.
    /// </summary>
    [ParseFieldName("Start")]
    public Int64 Start
    {
      get { return GetProperty<Int64>("Start"); }
      set { SetProperty(value, "Start"); }
    }

    [ParseFieldName("End")]
    public Int64 End
    {
      get { return GetProperty<Int64>("End"); }
      set { SetProperty(value, "End"); }
    }

    [ParseFieldName("awards")]
    public IList<object> Awards
    {
      get { return GetProperty<IList<object>>("Awards"); }
      set { SetProperty(value, "Awards"); }
    }

    [ParseFieldName("reSignDemand")]
    public IList<object> ReSignDemand
    {
      get { return GetProperty<IList<object>>("ReSignDemand"); }
      set { SetProperty(value, "ReSignDemand"); }
    }
  }
}
