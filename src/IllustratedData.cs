/*
 * Holds one illustrated level's chapter and three parallel integer lists (stars, required scores
 * and reward scores) parsed from '*'-separated text. It builds localization keys and icon names
 * from its level and a 0-based tier index.
 */
using System.Collections.Generic;

public class IllustratedData
{
    public int Level;
    public int Chapter;

    private List<int> _stars;
    private List<int> _completedScores;
    private List<int> _gotScores;

    public IllustratedData(int level, int chapter, string stars, string completedScores, string gotScores)
    {
        Level = level;
        Chapter = chapter;
        _stars = ParseInt(stars);
        _completedScores = ParseInt(completedScores);
        _gotScores = ParseInt(gotScores);
    }

    /// <summary>
    /// Each part goes through int.Parse, so every piece must be an integer; "100*200*300" gives
    /// [100, 200, 300].
    /// </summary>
    private List<int> ParseInt(string str)
    {
        string[] strs = str.Split('*');
        List<int> ints = new List<int>(strs.Length);
        for (int i = 0; i < strs.Length; i++)
        {
            ints.Add(int.Parse(strs[i]));
        }
        return ints;
    }

    public int Star(int index)
    {
        return _stars[index];
    }

    public int CompleterdScores(int index)
    {
        return _completedScores[index];
    }

    public int GotScore(int index)
    {
        return _gotScores[index];
    }

    /// <summary>
    /// The index is 0-based but is written 1-based and padded to two digits: Level 12 with index 0
    /// gives "illustrated1201". Desc appends "Desc" to that.
    /// </summary>
    public string Name(int index)
    {
        return "illustrated" + Level.ToString() + (index + 1).ToString().PadLeft(2, '0');
    }

    public string Desc(int index)
    {
        return Name(index) + "Desc";
    }

    /// <summary>
    /// Icon names keep the 1-based index unpadded: Level 12 with index 0 gives
    /// "illustrated_icon_12_1".
    /// </summary>
    public string Icon(int index)
    {
        return "illustrated_icon_" + Level.ToString() + "_" + (index + 1).ToString();
    }
}
