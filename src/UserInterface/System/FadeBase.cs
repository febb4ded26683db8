using UnityEngine;
using System;

namespace UserInterface.System
{
    /// The base for overlays that can fade in and out
    public abstract class FadeBase : MonoBehaviour
    {
        public abstract void StartFade(bool isFadeToBlack, Action callback, float time);

        /// <summary>
        /// True only while a fade animation is running, not while the screen just stays black.
        /// </summary>
        public bool IsActive { get; protected set; }
    }
}
