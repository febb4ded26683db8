/*
 * Picks which achievement of each type is on display, passes progress to the server assistant, and
 * works out a chef title level from illustrated-level scores. Achievements and Illustrateds are
 * filled from outside and read by linear scans. The displayed list, the current illustrated entry,
 * the total title score and the title level are lazy caches. The last two use -1 to mean "not yet
 * computed", so after scores change, RefreshAllTitleScore must run before RefreshChefTitleLevel,
 * which reads the cached total.
 */
using System;
using System.Collections.Generic;

public class AchievementManager
{
    public static List<AchievementData> Achievements = new List<AchievementData>();
    /// <summary>
    /// Enum.GetNames orders the names by underlying value, and that order sets the slot order of
    /// ShowAchievements.
    /// </summary>
    private static string[] types = Enum.GetNames(typeof(AchievementTypeE));
    public const string DIAMOND = "diamond";
    public const string COIN = "coin";
    private static List<AchievementData> _showAchievements;

    public static List<AchievementData> ShowAchievements
    {
        get
        {
            if (_showAchievements == null)
            {
                _showAchievements = new List<AchievementData>();
                RefreshShowAchievements();
            }
            return _showAchievements;
        }
    }

    public static void RefreshShowAchievements()
    {
        if (_showAchievements == null)
            return;
        _showAchievements.Clear();
        LANTAVAN.Server.AchievementAssistant.UpdateGotReward();
        for (int i = 0; i < types.Length; i++)
        {
            // There is one slot per type name, and a slot is null when that type has nothing left
            // to show.
            _showAchievements.Add(GetAchievementByType(types[i]));
        }
    }

    private static AchievementData GetAchievementByType(string type)
    {
        return GetAchievementByType((AchievementTypeE) Enum.Parse(typeof(AchievementTypeE), type));
    }

    /// <summary>
    /// Returns the first entry, in list order, of this type that is not yet rewarded and whose
    /// prerequisite is met. UnlockId 0 means no prerequisite, so B with UnlockId equal to A's ID
    /// shows only once A is rewarded.
    /// </summary>
    private static AchievementData GetAchievementByType(AchievementTypeE type)
    {
        AchievementData achievementData = null;
        for (int i = 0; i < Achievements.Count; i++)
        {
            if (Achievements[i].Type == type && !Achievements[i].IsGotReward && CheckUnlockId(Achievements[i].UnlockId))
            {
                achievementData = Achievements[i];
                break;
            }
        }
        return achievementData;
    }

    static bool CheckUnlockId(int unlockId)
    {
        if (unlockId == 0 || GetAchievementByID(unlockId).IsGotReward)
        {
            return true;
        }
        return false;
    }

    public static AchievementData GetAchievementByID(int id)
    {
        for (int i = 0; i < Achievements.Count; i++)
        {
            if (Achievements[i].ID == id)
            {
                return Achievements[i];
            }
        }
        return null;
    }

    public static int GetAchievementIndexByID(int id)
    {
        int index = 0;
        for (int i = 0; i < Achievements.Count; i++)
        {
            if (Achievements[i].ID == id)
            {
                index = i;
            }
        }
        return index;
    }

    /// <summary>
    /// (int)type is used as the slot index, which matches ShowAchievements when the enum's values
    /// run 0, 1, 2 and so on. Progress is sent only while that slot holds an achievement.
    /// </summary>
    public static void UpdateAchievement(AchievementTypeE type, int progress = 1)
    {
        if (ShowAchievements[(int)type] == null)
            return;
        LANTAVAN.Server.AchievementAssistant.UpdateProgress(type, progress);
    }

    public static int LevelAndStarLen = 3;

    public static List<IllustratedData> Illustrateds = new List<IllustratedData>();
    private static IllustratedData _currentIllustratedData;

    public static bool IsIllustratedLevel {
        get { return CurrentIllustratedData != null; }
    }

    /// <summary>
    /// Only hard levels have an entry. Level is 1-based and CurrentLevelIndex is 0-based, so index
    /// 4 looks up Level 5. A miss caches null, and the search runs again on the next read.
    /// </summary>
    public static IllustratedData CurrentIllustratedData {
        get {
            if (!MatchMediator.CurrentProfile.isHardLevel)
                return null;
            if (_currentIllustratedData == null || _currentIllustratedData.Level != MatchMediator.CurrentLevelIndex + 1)
            {
                _currentIllustratedData = GetIllustratedData(MatchMediator.CurrentLevelIndex + 1);
            }
            return _currentIllustratedData;
        }
    }

    public static IllustratedData GetIllustratedData(int level)
    {
        if (Illustrateds.Count > 0)
        {
            for (int i = 0; i < Illustrateds.Count; i++)
            {
                if (Illustrateds[i].Level == level)
                {
                    return Illustrateds[i];
                }
            }
        }
        return null;
    }

    public static int[] ChefTitleMaxScores = new int[]
    {
        300, 1200, 3000, 6500, 11500, 18500, 28350
    };

    public static string ChefTitleName
    {
        get { return "chefTitle" + ChefTitleLevel.ToString(); }
    }

    private static int _chefTitleLevel = -1;

    public static int ChefTitleLevel
    {
        get
        {
            if (_chefTitleLevel < 0)
                RefreshChefTitleLevel();
            return _chefTitleLevel;
        }
    }

    public static void RefreshChefTitleLevel()
    {
        _chefTitleLevel = 0;
        for (int i = 0; i < ChefTitleMaxScores.Length; i++)
        {
            // Stops at the first threshold at or above the total. A total of 1500 passes 300 and
            // 1200 and stops at 3000, giving level 2 and "chefTitle2". A total of exactly 300
            // gives 0, and any total above 28350 gives 7.
            if (ChefTitleMaxScores[i] >= AllTitleScore)
            {
                break;
            }
            else
            {
                _chefTitleLevel++;
            }
        }
    }

    private static int _allTitleScore = -1;

    public static int AllTitleScore
    {
        get
        {
            if (_allTitleScore < 0)
                RefreshAllTitleScore();
            return _allTitleScore;
        }
    }

    public static void RefreshAllTitleScore()
    {
        _allTitleScore = 0;
        for (int i = 0; i < Illustrateds.Count; i++)
        {
            for (int j = 0; j < LevelAndStarLen; j++)
            {
                // The saved score is read by 0-based level index. With required scores
                // 100*200*300, rewards 10*20*30 and a saved 250, the level adds 10 + 20 = 30. Each
                // IllustratedData needs at least LevelAndStarLen entries in both lists.
                if (LANTAVAN.Server.GameStateAssistant.RetrieveUserScore(Illustrateds[i].Level - 1) >= Illustrateds[i].CompleterdScores(j))
                {
                    _allTitleScore += Illustrateds[i].GotScore(j);
                }
            }
        }
    }
}
