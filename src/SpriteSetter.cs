/*
 * Swaps the Image's sprite by level type. Normal uses defaultLevel, while Quest and Hard fall back
 * to defaultLevel when their own sprite is unset. CacheDefault, run from the context menu, copies
 * the current sprite into defaultLevel.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public abstract class SpriteSetter : AppearenceSetter {
    public Sprite defaultLevel;
    public Sprite questLevel;
    public Sprite hardLevel;

    [ContextMenu("Cache Default from current")]
    public void CacheDefault() {
        Image image = GetComponent<Image>();
        defaultLevel = image.sprite;
    }

    protected override void SetAppearence(LevelType type) {
        Image image = GetComponent<Image>();

        if (type == LevelType.Normal) {
            image.sprite = defaultLevel;
        }

        if (type == LevelType.Quest) {
            image.sprite = questLevel == null ? defaultLevel : questLevel;
        }

        if (type == LevelType.Hard) {
            image.sprite = hardLevel == null ? defaultLevel : hardLevel;
        }
    }
}
