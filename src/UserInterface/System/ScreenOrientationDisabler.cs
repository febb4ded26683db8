/*
 * Shows its game object only while the screen orientation matches the serialized choice. The
 * choice is applied once at start and then on every resolution change from ResolutionDetector. The
 * subscription lasts until OnDestroy, so a hidden object can show itself again.
 */
using UnityEngine;
using UserInterface.System;

namespace UserInterface.System
{
    public class ScreenOrientationDisabler : MonoBehaviour
    {
        private enum Orientation
        {
            Portrait,
            Landscape
        }

        [SerializeField]
        private Orientation _enableWhenIn;

        private void Start()
        {
            UpdateOrientation(ResolutionDetector.Instance.CurrentResolution, ResolutionDetector.IsPortrait());
            ResolutionDetector.ResolutionChanged += UpdateOrientation;
        }

        private void OnDestroy()
        {
            ResolutionDetector.ResolutionChanged -= UpdateOrientation;
        }

        private void UpdateOrientation(IntVector2 newRes, bool isPortrait)
        {
            if (isPortrait)
            {
                gameObject.SetActive(_enableWhenIn == Orientation.Portrait);
            }
            else
            {
                gameObject.SetActive(_enableWhenIn == Orientation.Landscape);
            }
        }
    }
}
