using UnityEngine;
using UserInterface.System;

namespace Mediators.Tutorial
{
    /// <summary>
    /// The button that skips the tutorial set on screen. Tips call Show once they are open and
    /// Remove when they close; it appears only for a set that names a screen position, at that
    /// corner of the screen (prefab "Ui_TutorialSkip", its button bound to TapSkip).
    /// </summary>
    public class TutorialSkipButton : MonoBehaviour
    {
        private const string _RESOURCE = "Ui_TutorialSkip";

        private static TutorialSkipButton _instance;

        public static void Show()
        {
            ScreenPos position = TutorialMediator.SkipPosition;
            if (position == ScreenPos.None)
            {
                return;
            }

            if (_instance == null)
            {
                GameObject spawned = MainCanvas.AddGameObject(_RESOURCE, UiDepth.Foreground, "TutorialSkipButton");
                _instance = spawned == null ? null : spawned.GetComponent<TutorialSkipButton>();
                if (_instance == null)
                {
                    return;
                }
            }

            RectTransform rect = _instance.transform as RectTransform;
            if (rect != null)
            {
                float x = position == ScreenPos.BottomLeft ? 0f : position == ScreenPos.BottomRight ? 1f : 0.5f;
                rect.anchorMin = new Vector2(x, 0f);
                rect.anchorMax = new Vector2(x, 0f);
                rect.pivot = new Vector2(x, 0f);
                rect.anchoredPosition = Vector2.zero;
            }
            _instance.gameObject.SetActive(true);
        }

        public static void Remove()
        {
            if (_instance == null)
            {
                return;
            }
            Destroy(_instance.gameObject);
            _instance = null;
        }

        /// <summary>
        /// True while a tip is open with the skip button beside it.
        /// </summary>
        public static bool ShowingTipPopup()
        {
            return _instance != null && _instance.gameObject.activeInHierarchy;
        }

        public static void SkipSet()
        {
            Remove();
            TutorialMediator.SkipActiveSet();
        }

        public void TapSkip()
        {
            SkipSet();
        }

        private void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}
