using UnityEngine;
using System;
using System.Collections.Generic;

namespace UserInterface.System
{
    public static class FadeManager
    {
		/// <summary>
		/// Used when no fade time is given.
		/// </summary>
		private const float _DEFAULT_FADE_TIME = 0.2f;

		private static FadeBase _fadePrefab;
        /// <summary>
        /// At most one overlay per depth; entries whose overlay was destroyed are removed the next
        /// time that depth is looked up.
        /// </summary>
        private static readonly Dictionary<UiDepth, FadeBase> _activeFades = new Dictionary<UiDepth, FadeBase>();

        private static FadeBase FadePrefab
        {
            get
            {
                if (_fadePrefab == null)
                {
                    FindOverlay();
                }
                return _fadePrefab;
            }
        }

        private static void FindOverlay()
        {
            if (_fadePrefab == null)
            {
                _fadePrefab = Resources.Load<FadeBase>("FadeOverlay");
            }
			if (_fadePrefab == null) {
				Debug.LogError("Could not load fade overlay resource!");
			}
        }

		/// <summary>
		/// Switches which prefab is used for overlays spawned later; an existing overlay at a depth
		/// is reused unchanged.
		/// </summary>
		public static void UseFadePrefab()
		{
			_fadePrefab = Resources.Load<FadeBase>("FadeOverlay");
		}

		public static void UseLoadPrefab()
		{
			_fadePrefab = Resources.Load<FadeBase>("LeafFade");
		}

        /// <summary>
        /// Starts a new fade
        /// </summary>
        /// <param name="isFadeToBlack">Fade to black if true. Otherwise fade out</param>
        /// <param name="depth">Depth for spawning the fade</param>
        /// <param name="callback">Callback when the fade completes</param>
        /// <param name="time">Time that it takes the fade to complete</param>
        /// <returns>Whether the fade started</returns>
        public static bool StartFade(bool isFadeToBlack, UiDepth depth = UiDepth.Foreground, Action callback = null, float time = _DEFAULT_FADE_TIME)
        {
            var fade = GetFade(depth, true);
            if (fade == null)
            {
                Debug.LogError("NO FADE SPAWNED");
                return false;
            }
            fade.StartFade(isFadeToBlack, callback, time);
            return true;
        }

        private static FadeBase GetFade(UiDepth depth, bool createIfNotExist = false)
        {
            // A destroyed overlay compares equal to null in Unity, so its stale entry is dropped
            // and a new one is spawned.
            if (_activeFades.ContainsKey(depth))
            {
                if (_activeFades[depth] == null)
                {
                    _activeFades.Remove(depth);
                }
                else
                {
                    return _activeFades[depth];
                }
            }
            if (!createIfNotExist)
            {
                return null;
            }
            var fade = SpawnFade(depth);
            _activeFades.Add(depth, fade);
            return fade;
        }

        private static FadeBase SpawnFade(UiDepth depth)
        {
			var fade = MainCanvas.Add<FadeBase>(FadePrefab, depth, "FadeOverlay");
			if (fade == null) {
				// A null from Add means the prefab lacked FadeBase or could not be placed.
				throw new NullReferenceException("No fade component on fade resource! Make sure the FadeOverlay resource has a Fade component!");
			}
            return fade;
        }
		
		/// Whether a fade is currently active and playing a fade animation
		public static bool IsFadeActive {
			get {
				foreach (var fade in _activeFades) {
					// A destroyed overlay still held in the dictionary is dereferenced here.
					if (fade.Value.IsActive) {
						return true;
					}
				}
				return false;
			}
		}
		
		/// Whether a fade is currently spawned. Could be true even after an animation to fit a black screen
		public static bool IsFaded {
			get {
				bool result = false;
				foreach (var fade in _activeFades) {
					// Destroyed overlays compare equal to null, so they do not count as faded.
					if (fade.Value != null) {
						result = true;
					}
				}
				return result;
			}
		}
    }
}
