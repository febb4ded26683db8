/*
 * Server copy of the player's support data, stored in the Parse class "Support". It holds a
 * version string and a list of device strings, filled from a LocalData.Support.
 */
using System;
using System.Collections.Generic;
using MsgPack;
using Parse;
using UnityEngine;

namespace LANTAVAN.Server.Core.ServerData
{
  [ParseClassName("Support")]
  public class Support : ServerObject
  {
    public Support()
    {}

    public Support(LocalData.Support localSupport)
    {
      Version = localSupport.Version;
      Devices = localSupport.Devices;
    }

    [ParseFieldName("version")]
    public string Version
    {
      get { return GetProperty<string>("Version"); }
      set { SetProperty(value, "Version"); }
    }

    [ParseFieldName("devices")]
    public IList<string> Devices
    {
      get { return GetProperty<IList<string>>("Devices"); }
      set { SetProperty(value, "Devices"); }
    }

    /// <summary>
    /// Refreshes an existing object in place with the same two assignments as the constructor.
    /// </summary>
    public void Populate(LocalData.Support localSupport)
    {
      Version = localSupport.Version;
      Devices = localSupport.Devices;
    }
  }
}
