/*
 * Static scoring rules for match-three events. Each public method picks a base value from the
 * constants, adds per-chip bonuses from GetExtraScore where it applies, and passes the total and a
 * world position to ProcessScore. ProcessScore adds the total to the session score and shows a
 * score bubble. Matches and bombs then advance MatchTurns' combo, so a basic match's multiplier
 * depends on how many combo steps came since MovesRemaining was last set.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MatchScore
{
    #region Constants
    public const int CHIP3_SCORE = 70;
    public const int CHIP4_SCORE = 140;
    public const int CHIP5_SCORE = 240;
    public const int GREASE_SCORE = 1200;
    public const int OBSTACLE_SCORE = 40;
    public const int DROPPABLE_SCORE = 12000;
    public const int SWIRL_SCORE = 640;
    public const int POT_SCORE = 1200;
    public const int MATCHBOX_SCORE = 1200;
    public const int GENERAL_MIX_SCORE = 12000;
    public const int SWIRL_SWIRL_MIX_SCORE = 5000;
    public const int MOVES_REMAINING_SCORE = 3500;
    #endregion

    #region Scoring Methods
    /// <summary>
    /// A perfect chip adds 2000, and a chip on a jelly adds GREASE_SCORE, so a perfect chip on
    /// jelly gives 3200. A chip with no slot only gets the perfect bonus.
    /// </summary>
    public static int GetExtraScore(Chip chip)
    {
        if (chip == null)
            return 0;

        int extraScore = 0;

        if (chip.perfect)
            extraScore += 2000;

        if (chip.parentSlot == null || chip.parentSlot.slot == null)
            return extraScore;

        Jelly jelly = FieldAssistant.main.GetJelly(chip.parentSlot.slot.x, chip.parentSlot.slot.y);
        if (jelly != null)
            extraScore += GREASE_SCORE;

        return extraScore;
    }
    #endregion
    #region Process 
    private static void ProcessScore(int score, Vector3 position, int color)
    {
        SessionAssistant.main.score += score;
        ScoreBubble.Bubbling(score, position, color);
    }

    /// <summary>
    /// Places the bubble at the centre of the box enclosing all chip positions; chips at x=0 and
    /// x=4 give x=2. A negative colour falls back to the first chip's id. An empty array scores
    /// nothing.
    /// </summary>
    private static void ProcessBundle(Chip[] chips, int score, int color = -1)
    {
        if (chips.Length == 0)
            return;

        Vector3 pos;
        if (chips.Length == 1)
            pos = chips[0].transform.position;
        else
        {
            Bounds pool = new Bounds(chips[0].transform.position, Vector3.zero);
            for (int i = 1; i < chips.Length; i++)
                pool.Encapsulate(chips[i].transform.position);
            pos = pool.center;
        }

        ProcessScore(score, pos, (color >= 0) ? color : chips[0].id);
    }
    #endregion
    #region Public Methods
    /// <summary>
    /// The base is 70 for three or fewer chips, 140 for four and 240 for five or more, multiplied
    /// by (1 + Combo). A four-chip match at Combo 2 gives 140 + 280 = 420 before per-chip extras.
    /// Combo is read before AddCombo increments it.
    /// </summary>
    public static void ScoreBasicMatch(Chip[] chips)
    {
        int score;
        if (chips.Length <= 3) score = CHIP3_SCORE;
        else if (chips.Length <= 4) score = CHIP4_SCORE;
        else score = CHIP5_SCORE;

        score = score + (score * MatchTurns.Combo); 

        for (int i = 0; i < chips.Length; i++)
            score += GetExtraScore(chips[i]);

        ProcessBundle(chips, score);

        MatchTurns.AddCombo();
    }

    /// <summary>
    /// Same base and combo rule driven by the count, plus a flat bonus. The bubble goes at the mean
    /// of the given positions, or at the central chip when none are given.
    /// </summary>
    public static void ScoreBasicMatch(Chip centralChip, int amount, int bonus, List<Vector3> positions = null)
    {
        int score;
        if (amount <= 3) score = CHIP3_SCORE;
        else if (amount <= 4) score = CHIP4_SCORE;
        else score = CHIP5_SCORE;

        score = score + (score * MatchTurns.Combo) + bonus;

        Vector3 center = new Vector3(0,0,0);
        if (positions != null && positions.Count > 0)
        {
            for (int i = 0; i < positions.Count; i++)
            {
                center += positions[i];
            }
            center /= positions.Count;
        }
        else
            center = centralChip.transform.position;

        ProcessScore(score, center, centralChip.id);

        MatchTurns.AddCombo();
    }

    /// <summary>
    /// Chips destroyed by a bomb get a flat CHIP3_SCORE plus extras and do not advance the combo.
    /// </summary>
    public static void ScoreFromBomb(Chip chip)
    {
        int score = CHIP3_SCORE;
        score += GetExtraScore(chip);
        ProcessScore(score, chip.transform.position, chip.id);
    }

    public static void ScoreDroppable(Chip chip)
    {
        ProcessScore(DROPPABLE_SCORE, chip.transform.position, -1);
    }

    public static void ScoreObstacle(Vector3 transform)
    {
        ProcessScore(OBSTACLE_SCORE, transform, -1);
    }

    /// <summary>
    /// A flat 400 at the bundle centre, coloured by the first chip.
    /// </summary>
    public static void ScorePerfect(Chip[] chips)
    {
        ProcessBundle(chips, 400, -1);
    }

    public static void ScoreSimpleBomb(Chip[] chips, Chip central)
    {
        int score = SWIRL_SCORE;
        for (int i = 0; i < chips.Length; i++)
            score += GetExtraScore(chips[i]);

        ProcessBundle(chips, score, central.id);

        MatchTurns.AddCombo();
    }

    /// <summary>
    /// Unlisted powerups score 200; every type advances the combo.
    /// </summary>
    public static void ScoreBomb(Chip chip, Powerup type)
    {
        int score;

        switch (type)
        {
            case Powerup.SimpleBomb: // Swirl
                score = SWIRL_SCORE;
                break;
            case Powerup.HorizontalBomb: // Cola
                score = CHIP3_SCORE;
                break;
            case Powerup.VerticalBomb: // Coconut
                score = CHIP3_SCORE;
                break;
            case Powerup.CrossBomb: // Cola Fizz
                score = CHIP3_SCORE;
                break;
            case Powerup.StrikeBomb: // Gumball
                score = CHIP3_SCORE;
                break;
            case Powerup.ColorBomb: // Pizza
            case Powerup.WildBomb:  // Matchbox/Cookie
                score = POT_SCORE;
                break;
            case Powerup.CoconutBomb: // Ice Cream
                score = POT_SCORE;
                break;
            default:
                score = 200;
                break;
        }

        score += GetExtraScore(chip);

        ProcessScore(score, chip.transform.position, chip.id);

        MatchTurns.AddCombo();
    }

    /// <summary>
    /// A zero or negative score, including the default -1, falls back to DROPPABLE_SCORE; the combo
    /// is left unchanged.
    /// </summary>
    public static void ScoreMix(Chip chip, int score = -1)
    {
        ProcessScore((score > 0) ? score : DROPPABLE_SCORE, chip.transform.position, chip.id);
    }
    #endregion
}
