/*
 * Maps a chip index to the index to use instead: an external override wins, then the current
 * chapter's overrides, and otherwise the index comes back unchanged.
 */
using System.Collections.Generic;

public static class ChipMediator
{
    private static Dictionary<int, int> externalChipOverrides = new Dictionary<int, int>();

    public static int GetChipOverride(int index)
    {
        if (externalChipOverrides.ContainsKey(index))
            return externalChipOverrides[index];

        int currentChapter = ChapterMediator.GetCurrentChapter();
        Dictionary<int, int> chapterChips = ChapterMediator.GetChapterChips(currentChapter);
        if(chapterChips.ContainsKey(index))
            return chapterChips[index];

        return index;
    }

    public static void AddChipOverride(int index, int replacement)
    {
        // The first override set for an index stays until removed; later adds for it are ignored.
        if(externalChipOverrides.ContainsKey(index))
            return;
        externalChipOverrides.Add(index, replacement);
    }

    public static void RemoveChipOverride(int index)
    {
        if(!externalChipOverrides.ContainsKey(index))
            return;
        externalChipOverrides.Remove(index);
    }
}
