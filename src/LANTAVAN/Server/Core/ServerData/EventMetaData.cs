/*
 * Describes one event record stored in the Parse class "EventMetaData": a name, an integer type,
 * start and end times, a list of platform strings and a free-form data string. Each property reads
 * and writes through GetProperty and SetProperty by its C# property name. The ParseFieldName
 * attribute gives the lowercase key stored on the server.
 */
using System;
using System.Collections.Generic;
using Parse;

namespace LANTAVAN.Server.Core.ServerData
{
 [ParseClassName("EventMetaData")]
  public class EventMetaData : ServerObject
  {
    public EventMetaData()
    { }

    [ParseFieldName("name")]
    public string Name
    {
      get { return GetProperty<string>("Name"); }
      set { SetProperty<string>(value, "Name"); }
    }

    [ParseFieldName("type")]
    public int Type
    {
      get { return GetProperty<int>("Type"); }
      set { SetProperty<int>(value, "Type"); }
    }

    [ParseFieldName("start")]
    public DateTime Start
    {
      get { return GetProperty<DateTime>("Start"); }
      set { SetProperty(value, "Start"); }
    }

    [ParseFieldName("end")]
    public DateTime End
    {
      get { return GetProperty<DateTime>("End"); }
      set { SetProperty(value, "End"); }
    }

    [ParseFieldName("platforms")]
    public IList<string> Platforms
    {
      get { return GetProperty<IList<string>>("Platforms"); }
      set { SetProperty(value, "Platforms"); }
    }

    [ParseFieldName("data")]
    public string Data
    {
      get { return GetProperty<string>("Data"); }
      set { SetProperty(value, "Data"); }
    }
  }
}
