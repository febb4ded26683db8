/*
 * Animates the move-limited booster buttons into a staggered jiggle when few moves remain, and
 * stops it when they don't. Each frame, Update reads the current level's limitation and the
 * session's remaining moves. It calls SetJiggle only when the wanted state differs from _jiggle,
 * so starting or stopping happens once per change. Turning it on restarts the StartJiggles
 * coroutine, which sets the animator's "Jiggle" bool on each active button one at a time. Turning
 * it off stops that coroutine and clears the bool on every active button.
 */
using UnityEngine;
using System.Collections;

public class GameBoosterBarBounce : MonoBehaviour
{
    /// <summary>
    /// Threshold, inclusive: at 5 moves or fewer the buttons jiggle, and at 6 or more they stop.
    /// </summary>
    private const int _UNDER_MOVES = 5;
    private const string _JIGGLE_BOOL = "Jiggle";

    [SerializeField]
    private float _jiggleWaitTime = 0.1f;

    [SerializeField]
    private Animator[] _buttons;

    private bool _jiggle;
    /// <summary>
    /// The coroutine held so it can be stopped; StopCoroutine needs the same IEnumerator instance
    /// that was started.
    /// </summary>
    private IEnumerator _running;

    void Update()
    {
        // Nothing is read until a session exists.
        if (SessionAssistant.main == null)
        {
            return;
        }

        // A level that isn't move-limited never keeps the jiggle on and skips the move check below.
        if (MatchMediator.CurrentProfile.limitation != Limitation.Moves)
        {
            if (_jiggle)
            {
                SetJiggle(false);
            }
            return;
        }

        int movesLeft = SessionAssistant.main.MovesRemaining;

        // Only edges act: _jiggle keeps the coroutine from being restarted every frame while moves
        // stay at or below the threshold.
        if (movesLeft <= _UNDER_MOVES && _jiggle == false)
        {
            SetJiggle(true);
        }
        else if (movesLeft > _UNDER_MOVES && _jiggle == true)
        {
            SetJiggle(false);
        }
    }

    private void SetJiggle(bool isOn)
    {
        _jiggle = isOn;

        if (isOn)
        {
            // Any half-finished stagger is stopped first, so two coroutines never set the same
            // buttons.
            if (_running != null)
            {
                StopCoroutine(_running);
            }

            _running = StartJiggles();
            StartCoroutine(_running);
        }
        else
        {
            if (_running != null)
            {
                StopCoroutine(_running);
            }

            // Only active buttons are cleared, matching the ones StartJiggles may have set.
            for (int i = 0; i < _buttons.Length; ++i)
            {
                if (_buttons[i].isActiveAndEnabled == false)
                {
                    continue;
                }

                _buttons[i].SetBool(_JIGGLE_BOOL, false);
            }
        }
    }

    /// <summary>
    /// The wait comes before each button, so with three active buttons and a 0.1 wait they start at
    /// 0.1, 0.2 and 0.3 seconds; inactive buttons add no delay.
    /// </summary>
    private IEnumerator StartJiggles()
    {
        for (int i = 0; i < _buttons.Length; ++i)
        {
            if (_buttons[i].isActiveAndEnabled == false)
            {
                continue;
            }

            yield return new WaitForSeconds(_jiggleWaitTime);
            _buttons[i].SetBool(_JIGGLE_BOOL, true);
        }
    }
}
