/*
 * Server copy of the player's achievement state, stored in the Parse class "Achievement". It holds
 * two parallel lists: an earned flag and a progress count for each achievement. They are filled
 * from a LocalAchievement by the constructor or by Populate.
 */
using System.Collections.Generic;
using MsgPack;
using Parse;
using LANTAVAN.Server.Core.LocalData;

namespace LANTAVAN.Server.Core.ServerData
{
  [ParseClassName("Achievement")]
  public class ServerAchievement : ServerObject
  {
    public ServerAchievement()
    {}

    public ServerAchievement(LocalAchievement achievement)
    {
      GotList = achievement.GotList;
      ProgressList = achievement.ProgressList;
    }

    [ParseFieldName("gotList")]
    public IList<bool> GotList
    {
      get { return GetProperty<IList<bool>>("GotList"); }
      set { SetProperty(value, "GotList"); }
    }

    [ParseFieldName("progressList")]
    public IList<int> ProgressList
    {
      get { return GetProperty<IList<int>>("ProgressList"); }
      set { SetProperty(value, "ProgressList"); }
    }

    /// <summary>
    /// Refreshes an existing server object in place, with the same assignments as the converting
    /// constructor.
    /// </summary>
    public void Populate(LocalAchievement achievement)
    {
      GotList = achievement.GotList;
      ProgressList = achievement.ProgressList;
    }
  }
}
