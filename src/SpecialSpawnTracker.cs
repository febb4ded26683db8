/*
 * Keeps per-level counters that decide whether a stone, burner or droppable piece may spawn right
 * now, judged by the current profile's spawn rule for that kind. Reset must run before anything
 * else, because it allocates both arrays. After that, SpawnSpecial and RemoveSpecial keep a live
 * count and the moves or seconds left at the last spawn, and CanSpawnSpecial checks those values
 * against the rule.
 */
using System;
using UnityEngine;

public static class SpecialSpawnTracker {
    #region SpecialType enum

    public enum SpecialType {
        Stone,
        Burner,
        Droppable
    }

    #endregion

    /// <summary>
    /// Both arrays are indexed by the SpecialType value. _remaining counts pieces of that kind
    /// currently tracked, and _lastSpawn holds the moves or rounded seconds left at the last spawn,
    /// or -1 if there has been none yet.
    /// </summary>
    private static int[] _remaining;
    private static int[] _lastSpawn;

    public static void Reset() {
        var count = Enum.GetNames(typeof( SpecialType )).Length;
        _remaining = new int[count];
        _lastSpawn = new int[count];
        for (var i = 0; i < count; i++) {
            _remaining[i] = 0;
            _lastSpawn[i] = -1;
        }
    }

    public static bool CanSpawnSpecial( SpecialType type ) {
        var key = (int) type;

        var spawn = GetSpawn( type );
        if (spawn == null) {
            return false;
        }

        switch (spawn.type) {
            case SpawnType.Random:
                return UnityEngine.Random.value < spawn.percentage;

            // Moves and time both count down, so last minus current is how much has passed. For
            // example, a last spawn at 20 moves with 17 left and an interval of 3 gives 3 >= 3,
            // which allows a spawn.
            case SpawnType.Periodic:
                if (MatchMediator.CurrentProfile.limitation == Limitation.Moves) {
                    var movesLeft = SessionAssistant.main.MovesRemaining;
                    return _lastSpawn[key] < 0 || (_lastSpawn[key] - movesLeft) >= spawn.interval;
                }
                var timeLeft = SessionAssistant.main.timeLeft;
                return _lastSpawn[key] < 0 || (_lastSpawn[key] - timeLeft) >= spawn.interval;

            case SpawnType.Field:
                return (_remaining[key] < spawn.fieldAmount);

            // A spawn is allowed whenever fewer than fieldAmount are tracked; otherwise the
            // periodic test decides.
            case SpawnType.PeriodicField:
                if (_remaining[key] < spawn.fieldAmount) {
                    return true;
                }
                if (MatchMediator.CurrentProfile.limitation == Limitation.Moves) {
                    var movesLeft = SessionAssistant.main.MovesRemaining;
                    return _lastSpawn[key] < 0 || (_lastSpawn[key] - movesLeft) >= spawn.interval;
                }
                var timeLeft2 = SessionAssistant.main.timeLeft;
                return _lastSpawn[key] < 0 || (_lastSpawn[key] - timeLeft2) >= spawn.interval;
        }
        
        // Any SpawnType not handled above means no spawn.
        return false;
    }

    public static void SpawnSpecial( SpecialType type ) {
        var key = (int) type;
        _remaining[key]++;

        _lastSpawn[key] = MatchMediator.CurrentProfile.limitation == Limitation.Moves ? SessionAssistant.main.MovesRemaining : Mathf.RoundToInt( SessionAssistant.main.timeLeft );
    }
    
    public static void RemoveSpecial( SpecialType type ) {
        var key = (int) type;
        _remaining[key]--;
    }

    private static SpecialSpawn GetSpawn( SpecialType type ) {
        switch (type) {
            case SpecialType.Stone:
                return MatchMediator.CurrentProfile.stoneSpawn;
            case SpecialType.Burner:
                return MatchMediator.CurrentProfile.burnerSpawn;
            case SpecialType.Droppable:
                return MatchMediator.CurrentProfile.droppableSpawn;
        }
        return null;
    }
}
