/*
 * Shows one chapter's chef titles: the localized chapter name plus one level row per Illustrateds
 * entry in that chapter's block.
 */
using UnityEngine;
using UnityEngine.UI;
using LANTAVAN.Localization;

public class ChefTitleSlide : UiToggleSlide
{
    [SerializeField]
    private Text _titleText;

    [SerializeField]
    private ChefTitleLevelItem[] _items;

    public void SetInfo(int index)
    {
        _titleText.text = LocalizationMediator.Localize(ChapterMediator.GetChapterIllustratedName(index));

        for(int i=0; i < _items.Length; ++i)
        {
            // Row i reads entry index*LevelAndStarLen + i; e.g. with LevelAndStarLen 3, index 2
            // starts at entry 6.
            _items[i].SetInfo(AchievementManager.Illustrateds[index*AchievementManager.LevelAndStarLen + i]);
        }
    }
}
