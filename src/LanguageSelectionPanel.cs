using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelectionPanel : MonoBehaviour {

    /// <summary>
    /// Assigns language names to a given number of flags.
    /// 分配给定数量的标记语言名称
    /// </summary>
    [Serializable]
    public struct FlagSprite
    {
        public string language;
        public Sprite sprite;
    }

    #region Attributes

    [Header("Flag Sprites")]
    /// <summary>
    /// Dictionary of language names to their corresponding flag sprite.
    /// 语言名称的字典及其相应的标记图例
    /// </summary>
    [SerializeField]
    private FlagSprite[] _flagSprites;

    [Header("Spawnable Prefabs")]
    [SerializeField] private LocalizationButton _flagPrefab;
    [SerializeField] private Transform _blankPrefab;
    [SerializeField] private Transform _selectorPrefab;

    [Header("Display Data")]
    [SerializeField] private Transform _buttonParent;

    /// <summary>
    /// List of all spawned localization buttons. Used for selection display.
    /// 全部已衍生的本地化按钮名单，用于选择展示
    /// </summary>
    private List<LocalizationButton> _spawnedButtons;

    /// <summary>
    /// Selection UI in active language buttons.
    /// 选择当前语言按钮上的UI
    /// </summary>
    private Transform _selector;

    [SerializeField]
    private int _flagsPerRow = 5;

    #endregion

    #region Methods

    /// <summary>
    /// Spawns all the language buttons.
    /// </summary>
    public void SpawnButtons()
    {
        // Get all available languages (i.e. json files)
        List<string> languages = LocalizationManager.GetAllLanguages();
        // NOTE: There may be languages that don't have a flag (maybe we didn't include a button for that language).
        // 注：可能有语言是没有旗（可能没有用该语言包括按钮）

        // Create a list to store all the buttons that are spawned
        // 创建一个列表来存储全部已经产生的按钮
        _spawnedButtons = new List<LocalizationButton>(languages.Count);

        // Only languages with a matching flag entry get a button; the first matching entry wins.
        for (int i = 0; i < languages.Count; i++)
        {
            for (int k = 0; k < _flagSprites.Length; k++)
            {
                if ( _flagSprites[k].language == languages[i] )
                {
                    // We've found the flag sprite for this language.
                    LocalizationButton flagButton = Instantiate(_flagPrefab);
                    if (flagButton != null)
                    {
                        flagButton.transform.SetParent(_buttonParent, false);
                        flagButton.Init(_flagSprites[k].language, this, _flagSprites[k].sprite);
                        _spawnedButtons.Add(flagButton);

                        break; // Exit the loop for this language
                    }
                }
            }
        }

        // Fill the last row with blank flags
        int blankSpawnAmount = _flagsPerRow - (_spawnedButtons.Count % _flagsPerRow);
        // Pads the last row to full width: with 5 per row and 7 buttons, 3 blanks are added; with
        // 10 buttons the result is 5, so none.
        if ( blankSpawnAmount < _flagsPerRow)
        {
            for (int k = 0; k < blankSpawnAmount; k++)
            {
                // Spawn one more blank flag
                Transform blank = Instantiate(_blankPrefab);
                if (blank == null)
                {
                    // No more blanks
                    break;
                }

                blank.SetParent(_buttonParent, false);
            }
        }

        // One selector is made and moved onto whichever button matches the current language.
        _selector = Instantiate(_selectorPrefab);
        UpdateSelector();
    }

    private void UpdateSelector()
    {
        // Does nothing until SpawnButtons has run.
        if (_selector == null || _spawnedButtons == null)
        {
            return;
        }
        
        string activeLanguage = LocalizationManager.CurrentLanguage;
        for (int i = 0; i < _spawnedButtons.Count; i++)
        {
            // If no button matches the current language the selector stays where it was.
            if (activeLanguage != _spawnedButtons[i].Language)
            {
                continue;
            }
            _selector.SetParent(_spawnedButtons[i].transform, false);

            break;
        }
    }

    /// <summary>
    /// Selects the passed in button.
    /// </summary>
    public void SelectButton(string language)
    {
        // The language changes first so the selector follows the new current language.
        LanguageGlobal.Change(language);

        UpdateSelector();
    }

    #endregion
}
