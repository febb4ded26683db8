/*
 * Converts a server achievement into local form, copying its GotList flags and ProgressList counts
 * into new lists. An empty list takes the place of each null one.
 */
using System;
using System.Collections.Generic;
using ServerAchievement = LANTAVAN.Server.Core.ServerData.ServerAchievement;

namespace LANTAVAN.Server.Core.LocalData
{
    [Serializable]
    public class LocalAchievement : LocalObject
    {
        public LocalAchievement() { }

        public LocalAchievement(ServerAchievement achievement)
        {
            Translate(achievement);

            GotList = (achievement.GotList != null)
                ? new List<bool>(achievement.GotList)
                : new List<bool>();

            ProgressList = (achievement.ProgressList != null)
                ? new List<int>(achievement.ProgressList)
                : new List<int>();
        }

        public List<bool> GotList { get; set; }
        public List<int> ProgressList { get; set; }
    }
}
