/*
 * Fades a CanvasGroup overlay over a set time once StartFade arms it. Each frame Update advances a
 * ticker and maps ticker/time through _fadeInterpolation into alpha. When time is up it either
 * holds full opacity (fade to black) or destroys the overlay, then clears IsActive and invokes the
 * callback once.
 */
using UnityEngine;
using System;

namespace UserInterface.System
{
    /// A black overlay that can fade in out
    public class Fade : FadeBase
    {
        [SerializeField]
        private AnimationCurve _fadeInterpolation;
        private CanvasGroup _fadeDisplay;
        private float _ticker;
        private bool _toBlack;
        private Action _callback;
        private float _time;
		
        private CanvasGroup FadeDisplay
		{
			get {
				if (_fadeDisplay == null) {
					_fadeDisplay = GetComponent<CanvasGroup>();
				}
				return _fadeDisplay;
			}
		}

        private void Start()
        {
            // The overlay starts fully transparent and lets clicks through until a fade is
            // requested.
            SetFadeOpacity(0f, false);
        }

        private void Update()
        {
            if (!IsActive)
            {
                return;
            }
            if (_ticker >= _time)
            {
                if (_toBlack)
                {
                    // Here isInverse is false, so the overlay holds full opacity after fading to
                    // black.
                    SetFadeOpacity(1f, !_toBlack);
                }
                else
                {
                    Destroy(gameObject);
                }
                IsActive = false;
                if (_callback != null)
                {
                    _callback();
                }
                return;
            }
            _ticker += Time.deltaTime;
            // With time 0.2 and ticker 0.05 the interpolation is 0.25; when fading out it is
            // inverted to 0.75 before the curve is applied.
            SetFadeOpacity(_ticker / _time, !_toBlack);
        }

        private void SetFadeOpacity(float interpolation, bool isInverse)
        {
            if (isInverse)
            {
                interpolation = 1f - interpolation;
            }
			// Input is blocked on the raw interpolation, not the curved alpha, so only nearly
			// finished fade-outs let clicks through.
			FadeDisplay.blocksRaycasts = !(interpolation < 0.01f);
			FadeDisplay.interactable = FadeDisplay.blocksRaycasts;
            FadeDisplay.alpha = _fadeInterpolation.Evaluate(interpolation);
        }

        public override void StartFade(bool isFadeToBlack, Action callback, float time)
        {
            _toBlack = isFadeToBlack;
            _callback = callback;
            _time = time;
            _ticker = 0f;
            IsActive = true;
        }
    }
}
