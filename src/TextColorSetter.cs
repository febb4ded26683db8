/*
 * Recolors the Text by level type from three inspector colors, one each for Normal, Quest and
 * Hard. Unlike SpriteSetter there is no fallback, so a color left unset is applied as is.
 * Context-menu commands copy the current text color into each slot, which makes it easy to tune a
 * color in the Inspector and store it.
 */
using UnityEngine;
using UnityEngine.UI;
using LANTAVAN.Server;

[RequireComponent(typeof(Text))]
public abstract class TextColorSetter : AppearenceSetter {
    public Color defaultLevel;
    public Color questLevel;
    public Color hardLevel;

    [ContextMenu("Cache Default from current")]
    public void CacheDefault() {
        Text text = GetComponent<Text>();
        defaultLevel = text.color;
    }

    [ContextMenu("Cache Quest from current")]
    public void CacheQuest() {
        Text text = GetComponent<Text>();
        questLevel = text.color;
    }

    [ContextMenu("Cache Hard from current")]
    public void CacheHard() {
        Text text = GetComponent<Text>();
        hardLevel = text.color;
    }

    protected override void SetAppearence(LevelType type) {
        Text text = GetComponent<Text>();

        // Any other LevelType value leaves the color unchanged.
        switch (type) {
            case LevelType.Normal: {
                    text.color = defaultLevel;
                    break;
                }
            case LevelType.Quest: {
                    text.color = questLevel;
                    break;
                }
            case LevelType.Hard: {
                    text.color = hardLevel;
                    break;
                }
        }
    }
}
