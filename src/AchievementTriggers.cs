/*
 * Static hooks that report game events to AchievementManager.UpdateAchievement. Mix-line, wild
 * bomb and bomb events each add 1 to Cross, Pot and Bomb respectively, while UpdateScore passes
 * the score itself as progress.
 */
using UnityEngine;

public class AchievementTriggers : MonoBehaviour
{
    public static void UpdateMixLineLine()
    {
        AchievementManager.UpdateAchievement(AchievementTypeE.Cross, 1);
    }

    public static void UpdateWildBomb()
    {
        AchievementManager.UpdateAchievement(AchievementTypeE.Pot, 1);
    }

    public static void UpdateBomb()
    {
        AchievementManager.UpdateAchievement(AchievementTypeE.Bomb, 1);
    }

    public static void UpdateScore(int score)
    {
        AchievementManager.UpdateAchievement(AchievementTypeE.Score, score);
    }
}
