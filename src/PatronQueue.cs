/*
 * Turns the stored restaurant value into a level and a progress fraction along a rising cost
 * curve. FindLevel spends the value on level costs from level 0 upward, and Level, LevelProgress
 * and RewardBonus redo that walk on every read. PreviewPatronsInLine walks the total plus a
 * candidate value without saving it, and AddProductValue saves the sum.
 */
using System.Collections.Generic;
using Mediators.Tutorial;
using UnityEngine;

public static class PatronQueue
{
    private const float X2 = 1.35f;
    private const float X = 0f;
    private const float C = 9f;
    private const float SCALE = 32f;
    public const int RewardBonusPerLevel = 10;
    private static Dictionary<int, int> _cachedCost = new Dictionary<int, int>();

    public static int TotalValue
    {
        get
        {
            return LANTAVAN.Server.GameStateAssistant.RestaurantValue;
        }
    }

    public static int Level
    {
        get
        {
            return (int)LevelPair.x;
        }
    }

    public static int RewardBonus
    {
        get
        {
            return (int)LevelPair.x * RewardBonusPerLevel;
        }
    }

    public static float LevelProgress
    {
        get
        {
            return LevelPair.y;
        }
    }

    public static Vector2 LevelPair
    {
        get
        {
            return FindLevel(TotalValue);
        }
    }

    public static Vector2 PreviewPatronsInLine(int itemValue)
    {
        return FindLevel(TotalValue + itemValue);
    }

    public static int LevelCost(int level)
    {
        if (_cachedCost.ContainsKey(level))
            return _cachedCost[level];

        // Since X is 0, the cost is round((level^1.35 + 9) × 32): level 0 costs 288, level 1 costs
        // 320, and level 2 about 370. The formula uses only constants, so a cached entry stays
        // valid.
        int cost = Mathf.RoundToInt((Mathf.Pow(level, X2) + (level * X) + C) * SCALE);
        _cachedCost.Add(level, cost);
        return cost;
    }

    private static Vector2 FindLevel(int value)
    {
        int level = 0;
        int cost = LevelCost(level);

        while (value > cost)
        {
            value -= cost;
            level++;
            cost = LevelCost(level);
        }

        // The returned x is 1-based. For example, a value of 300 spends 288 on level 0, leaving 12
        // against level 1's cost of 320, which gives (2, 0.0375). A value of exactly 288 gives (1,
        // 1), because the loop only moves on when the value is strictly greater than the cost.
        return new Vector2(level + 1, (float)value / (float)cost);
    }

    public static int GetLevel(int value)
    {
        return Mathf.FloorToInt(FindLevel(value).x);
    }

    public static void AddProductValue(int value)
    {
        LANTAVAN.Server.GameStateAssistant.SetRestaurantValue(TotalValue + value);
    }

    public static bool ShouldHidePatronFrame()
    {
        return !TutorialMediator.CheckPointsCleared.Contains("level4");
    }
}
