/*
 * Keeps achievement definitions loaded from CSV in step with the current user's achievement
 * record. LoadLocalCSV fills AchievementManager's static Achievements and Illustrateds lists once
 * per process, then copies the user's claimed flags onto the loaded definitions. GotList is
 * indexed in the same order as AchievementManager.Achievements, and ProgressList is indexed by the
 * integer value of AchievementTypeE. UpdateProgress and GotReward write into these lists, then
 * mark the record changed and save the user. GetProgress and IsGot read the lists with bounds
 * checks that fall back to 0 or false.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using I2.Loc;

using LANTAVAN.Server.Core.LocalData;

namespace LANTAVAN.Server
{
    public static class AchievementAssistant
    {
        /// <summary>
        /// The list properties below read and write through this record, so they depend on
        /// UserAssistant.User being set.
        /// </summary>
        public static LocalAchievement Achievement
        {
            get { return UserAssistant.User.Achievement; }
        }

        public static List<bool> GotList
        {
            get { return Achievement.GotList; }
            set { Achievement.GotList = value; }
        }

        public static List<int> ProgressList
        {
            get { return Achievement.ProgressList; }
            set { Achievement.ProgressList = value; }
        }

        //------------------------------ 成就 --------------------------------
        #region CSV

        static List<int> _progressList;

        /// <summary>
        /// Achievements must be loaded before GotReward or IsGot are used, since both rely on
        /// positions in AchievementManager.Achievements.
        /// </summary>
        public static void LoadLocalCSV() {
            LoadAchievement();

            LoadIllustrated();
        }


        static void LoadAchievement() {
            // The non-empty check makes the load run once; later calls return early and also skip
            // UpdateGotReward.
            if (AchievementManager.Achievements.Count > 0) { return; }

            // Row 0 is a header, so parsing starts at index 1. Each row needs at least seven
            // comma-separated columns, with columns 0 and 4 parsed as integers, so a field cannot
            // contain a comma.
            var buff = ResourceManager.pInstance.ReadCSV( "AchievementsCSV" , UnityEngine.Application.dataPath + "/Resources/");
            var str = buff.Split('\n');
            for (int i = 1; i < str.Length; i++) {
                var strs = str[i].Split( ',' );
                AchievementManager.Achievements.Add( new AchievementData( int.Parse( strs[0] ) , strs[1] , strs[2] , strs[3] , int.Parse( strs[4] ) , strs[5] , strs[6] ) );
            }

            UpdateGotReward();
        }

        static void LoadIllustrated() {
            // Uses the same once-only guard as LoadAchievement, independent of it.
            if (AchievementManager.Illustrateds.Count > 0) { return; }

            var buff = ResourceManager.pInstance.ReadCSV( "IllustratedCSV" , UnityEngine.Application.dataPath + "/Resources/" );
            var str = buff.Split('\n');
            for (int i = 1; i < str.Length; i++) {
                var strs = str[i].Split( ',' );
                // Illustrated rows need five columns, and the first two must be integers.
                AchievementManager.Illustrateds.Add( new IllustratedData( int.Parse( strs[0] ) , int.Parse( strs[1] ) , strs[2] , strs[3] , strs[4] ) );
            }
        }

        // 姑且认为list是按照顺序的 :)
        public static void UpdateGotReward() {
            // Copies flag i onto achievement i; if GotList is shorter than Achievements, the
            // remaining entries keep their IsGotReward value.
            for (int i = 0; i < GotList.Count; i++) {
                AchievementManager.Achievements[i].IsGotReward = GotList[i];
            }
        }

        #endregion

        #region Progress

              /// <summary>
        /// 根据进度类型
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="progress">进度值</param>
        public static void UpdateProgress(AchievementTypeE type,int progress = 0)
        {
            // Level and Chapter derive the value from game state, while the other listed types add
            // the passed amount to the stored total. Unlisted types change nothing and save
            // nothing.
            switch (type) {
                case AchievementTypeE.Level: {
                        for (int i = 0; i < GameStateAssistant.Stars.Count; i++) {
                            // Adds one to the passed progress for each level with three or more
                            // stars, and the result overwrites the stored value; e.g. Stars [3, 1,
                            // 3] with progress 0 stores 2.
                            if (GameStateAssistant.Stars[i] >= 3) { progress++; }
                        }

                        SaveProgress(type, progress);
                        break;
                    }
                case AchievementTypeE.Chapter: {
                        // Stores the remainder of completed levels divided by the per-region
                        // constant, replacing any passed value; e.g. with a constant of 20, 23
                        // completed levels give 3.
                        progress = Mediators.ProgressionMediator.GetCompletedLevels() % Constants.LEVELS_PER_REGION;
                        SaveProgress(type, progress);
                        break;
                    }
                case AchievementTypeE.Score:
                    {
                        SaveProgress(type, progress, true);
                        break;
                    }
                case AchievementTypeE.Cross:
                case AchievementTypeE.Pot:
                case AchievementTypeE.Bomb:
                case AchievementTypeE.Item: {
                        SaveProgress(type, progress, true);
                        break;
                    }
                default:
                    break;
            }
        }

        public static int GetProgress(AchievementTypeE type)
        {
            int value = 0;
            // Returns 0 when the list has no slot for this type yet, as before the type's first
            // save.
            if(ProgressList.Count > (int)type)
            {
                value = ProgressList[(int)type];
            }
            return value;
        }

        public static bool IsGot(int id)
        {
            for (int i = 0; i < AchievementManager.Achievements.Count; i++)
            {
                // Matches by ID, then uses that position as the GotList index; an unknown ID or a
                // too short GotList gives false.
                if(id == AchievementManager.Achievements[i].ID)
                {
                    if (GotList.Count > i) { return GotList[i]; }
                    break;
                }
            }
            return false;
        }

        static void SaveProgress(AchievementTypeE type,int progress,bool add= false, bool save = true)
        {
            List<int> list;
            int count;
            // When the list is too short for this type, it is rebuilt at enum length. Earlier
            // values in it are kept, and missing slots other than this type's start at 0.
            if (ProgressList.Count > (int)type)
            {
                // With add, the amount is added to the stored value; otherwise it replaces it.
                if (add)
                {
                    list = ProgressList;
                    list[(int)type] += progress;
                }
                else {
                    ProgressList[(int)type] = progress;
                }
                
            }
            else {
                // The rebuild stores progress as given, so add makes no difference when the slot
                // did not exist.
                count = Enum.GetNames( typeof( AchievementTypeE ) ).Length;
                list = ProgressList;
                ProgressList = new List<int>( count );
                for (int i = 0; i < count; i++)
                {
                    if (i == (int)type) { ProgressList.Add( progress ); }
                    else { ProgressList.Add( i < list.Count ? list[i] : 0 ); }
                }
            }

            // Every caller in this class leaves save at true, so each progress update marks the
            // record changed and saves the user.
            if (save) {
                Achievement.NewChanges();
                UserAssistant.Save( true, null );
            }
        }

        public static void GotReward(int id)
        {
            // Looks the ID up through AchievementManager, so the index follows the same
            // Achievements order that GotList uses.
            var index = AchievementManager.GetAchievementIndexByID( id );
            // When GotList is too short it is rebuilt, and earlier claimed flags are kept. If
            // the ID is not found, a negative index falls into the rebuild and no entry is marked.
            if(GotList.Count > index)
            {
                GotList[index] = true;
            }
            else
            {
                var oldList = GotList;
                GotList = new List<bool>( AchievementManager.Achievements.Count );
                for (int i = 0; i < AchievementManager.Achievements.Count; i++)
                {
                    if (i == index) { GotList.Add( true ); }
                    else { GotList.Add( i < oldList.Count && oldList[i] ); }
                }
            }

            // Refreshes the shown achievements, then marks the record changed and saves the user,
            // even when no entry was marked.
            AchievementManager.RefreshShowAchievements();
            Achievement.NewChanges();
            UserAssistant.Save( true , null );
        }

        #endregion
    }
}
