/*
 * Keeps eleven static counters of single and mixed special explosions, sums them into groups, and
 * checks level goals against them. Callers raise the counters as explosions happen and call Reset
 * to zero them. CompareAgainst and GetByIndex share one eleven-slot layout: slots 0–2 are the line
 * total, 3 simple, 4 color, and 5–10 one slot per mix kind.
 */
using UnityEngine;

public static class ExplosionTracker
{
    /// <summary>
    /// Being static, the counters keep their values across scenes until Reset is called.
    /// </summary>
    public static int Horizontal { get; set; }
    public static int Vertical { get; set; }
    public static int Cross { get; set; }
    public static int Simple { get; set; }
    public static int Color { get; set; }
    public static int MixLineLine { get; set; }
    public static int MixLineSimple { get; set; }
    public static int MixLineColor { get; set; }
    public static int MixSimpleSimple { get; set; }
    public static int MixSimpleColor { get; set; }
    public static int MixColorColor { get; set; }

    /// <summary>
    /// Sum of the three single line kinds only, with no mixes.
    /// </summary>
    public static int AllLine
    {
        get { return Horizontal + Vertical + Cross; }
    }
    public static int AllLineMix
    {
        get { return MixLineLine + MixLineSimple + MixLineColor; }
    }
    public static int AllLineWithMix
    {
        get { return AllLine + AllLineMix + MixLineLine; }
    }
    public static int AllSimpleMix
    {
        get
        {
            return MixLineSimple + MixSimpleSimple + MixSimpleColor;
        }
    }
    public static int AllSimpleWithMix
    {
        get { return Simple + AllSimpleMix + MixSimpleSimple; }
    }
    public static int AllColorMix
    {
        get { return MixLineColor + MixSimpleColor + MixColorColor; }
    }
    public static int AllColorWithMix
    {
        get { return Color + AllColorMix + MixColorColor; }
    }
    /// <summary>
    /// Every non-mix counter; e.g. Horizontal 2 and Color 1 give 3.
    /// </summary>
    public static int AllRegular
    {
        get { return Horizontal + Vertical + Cross + Simple + Color; }
    }
    /// <summary>
    /// Each of the six mix counters is added once here.
    /// </summary>
    public static int AllMixes
    {
        get
        {
            return MixLineLine + MixLineSimple + MixLineColor + MixColorColor + MixSimpleColor + MixSimpleSimple;
        }
    }

    /// <summary>
    /// Group sums need no clearing because they are recomputed on every read.
    /// </summary>
    public static void Reset()
    {
        Horizontal = 0;
        Vertical = 0;
        Cross = 0;
        Simple = 0;
        Color = 0;
        MixLineLine = 0;
        MixLineSimple = 0;
        MixLineColor = 0;
        MixSimpleSimple = 0;
        MixSimpleColor = 0;
        MixColorColor = 0;
    }

    /// <summary>
    /// Passes only if no slot's requirement exceeds its live count. A null array or one shorter
    /// than eleven counts as no goal and passes.
    /// </summary>
    public static bool CompareAgainst(ref int[] checkArray)
    {
        if (checkArray == null) return true;
        if (checkArray.Length < 11) return true;

        // Slots 0–2 test the same line total, so the largest requirement decides; e.g.
        // requirements 2, 0, 5 against a total of 4 fail at slot 2.
        if (checkArray[0] > AllLineWithMix) return false;
        if (checkArray[1] > AllLineWithMix) return false;
        if (checkArray[2] > AllLineWithMix) return false;

        if (checkArray[3] > AllSimpleWithMix) return false;

        if (checkArray[4] > AllColorWithMix) return false;

        if (checkArray[5] > MixLineLine) return false;

        if (checkArray[6] > MixLineSimple) return false;

        if (checkArray[7] > MixLineColor) return false;

        if (checkArray[8] > MixSimpleSimple) return false;

        if (checkArray[9] > MixSimpleColor) return false;

        if (checkArray[10] > MixColorColor) return false;

        return true;
    }

    /// <summary>
    /// GetByIndex(i) is the value that CompareAgainst tests slot i against.
    /// </summary>
    public static int GetByIndex(int index)
    {
        switch (index)
        {
            case 0:
                return AllLineWithMix;
            case 1:
                return AllLineWithMix;
            case 2:
                return AllLineWithMix;
            case 3:
                return AllSimpleWithMix;
            case 4:
                return AllColorWithMix;
            case 5:
                return MixLineLine;
            case 6:
                return MixLineSimple;
            case 7:
                return MixLineColor;
            case 8:
                return MixSimpleSimple;
            case 9:
                return MixSimpleColor;
            case 10:
                return MixColorColor;
        }

        // Any index outside 0–10, negatives included, yields 0.
        return 0;
    }
}
