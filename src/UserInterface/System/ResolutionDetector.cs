/*
 * Lazily created singleton that persists across scenes, polls the screen size each frame and
 * raises ResolutionChanged with the new size and whether height exceeds width. Subscribing creates
 * the instance if needed. Unsubscribing does nothing when no instance exists, so teardown never
 * creates one.
 */
using UnityEngine;

namespace UserInterface.System
{
    public class ResolutionDetector : MonoBehaviour
    {
        private static ResolutionDetector _instance;

        public delegate void ResolutionUpdate(IntVector2 newRes, bool isPortrait);
        private event ResolutionUpdate _ResolutionChanged;
        public static event ResolutionUpdate ResolutionChanged
        {
            add
            {
                Instance._ResolutionChanged += value;
            }

            remove
            {
                if (!IsInitialized)
                {
                    return;
                }
                Instance._ResolutionChanged -= value;
            }
        }

        public static bool IsInitialized { get { return _instance != null; } }

        public static ResolutionDetector Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                GameObject newDetector = new GameObject("ResolutionDetector");
                DontDestroyOnLoad(newDetector);

                _instance = newDetector.AddComponent<ResolutionDetector>();
                _instance.Init();

                return _instance;
            }
        }

        public static bool IsPortrait()
        {
            IntVector2 res = Instance.CurrentResolution;
            // Square screens count as landscape, since only a width strictly less than the height
            // is portrait; the event uses the same rule.
            return res.x < res.y;
        }

        public IntVector2 CurrentResolution { get; private set; }

        private void Init()
        {
            CurrentResolution = new IntVector2(Screen.width, Screen.height);
        }

        private void Update()
        {
            // Compared with the last stored size, so the event fires once per change, and a size
            // equal to the one captured in Init raises nothing.
            if (Screen.width == CurrentResolution.x && Screen.height == CurrentResolution.y)
            {
                return;
            }

            CurrentResolution = new IntVector2(Screen.width, Screen.height);

            if(_ResolutionChanged == null)
            {
                return;
            }
            _ResolutionChanged(CurrentResolution, CurrentResolution.x < CurrentResolution.y);
        }
    }
}
