/*
 * Rotates a UI dial to show how much of the level's move or time budget is left, easing toward the
 * target instead of jumping. GetRemaining01 picks the moves or time ratio from the level's
 * limitation, clamped to 0..1. Each frame Update moves _current toward that ratio. It then maps
 * the ratio linearly onto the z angle between _to (empty) and _from (full). With _ignoreTime set,
 * time-limited levels pin the dial at _rest instead.
 */
using UnityEngine;

public class GameDial : MonoBehaviour
{
    [SerializeField]
    private RectTransform _dialTransform;

    [SerializeField]
    private AnimationCurve _curve;

    [SerializeField]
    private float _from;

    [SerializeField]
    private float _to;

    [SerializeField]
    private float _rest;

    [SerializeField]
    private bool _ignoreTime;

    /// <summary>
    /// Starts full, so on a level's first frames the dial sweeps from the _from angle down to the
    /// real ratio.
    /// </summary>
    private float _current = 1f;

    private float GetMoves01()
    {
        float movesLeft = SessionAssistant.main.MovesRemaining;
        float originalMoves = MatchMediator.CurrentProfile.moveCount;
        // Remaining over starting moves, such as 10 of 20, giving 0.5; the clamp keeps extra moves
        // above the start at 1.
        float val01 = movesLeft / (float)originalMoves;

        return Mathf.Clamp01(val01);
    }

    private float GetTime01()
    {
        // Here the locals named for moves hold the seconds left and the level's duration.
        float movesLeft = SessionAssistant.main.timeLeft;
        float originalMoves = MatchMediator.CurrentProfile.duraction;
        float val01 = movesLeft / (float)originalMoves;

        return Mathf.Clamp01(val01);
    }

    private float GetRemaining01()
    {
        switch (MatchMediator.CurrentProfile.limitation)
        {
            case Limitation.Moves:
                return GetMoves01();
            case Limitation.Time:
                return GetTime01();
            // A level with neither limitation drives the dial toward the _to angle.
            default:
                return 0;
        }
    }

    void Update()
    {
        if (MatchMediator.CurrentProfile == null || SessionAssistant.main == null)
        {
            return;
        }

        // Falls back to this object's own RectTransform when none is assigned; a non-UI transform
        // casts to null and the dial stays still.
        if(_dialTransform == null)
        {
            _dialTransform = transform as RectTransform;
        }

        if (_dialTransform == null)
        {
            return;
        }

        if(_ignoreTime && MatchMediator.CurrentProfile.limitation == Limitation.Time)
        {
            _dialTransform.localEulerAngles = new Vector3(_dialTransform.localEulerAngles.x, _dialTransform.localEulerAngles.y, _rest);
            return;
        }

        float remaining = GetRemaining01();
        // The step size depends on the gap: the curve is sampled at twice the distance, so a gap
        // of 0.5 samples the curve at 1, and the step is that value times deltaTime.
        _current = Mathf.MoveTowards(_current, remaining, 
                        Time.deltaTime * _curve.Evaluate(Mathf.Abs(_current - remaining) * 2f));
        // Linear map: with _from 90 and _to -90, _current 1 gives 90, 0 gives -90 and 0.5 gives 0.
        float adjustForDial = (_current * (_from - _to)) + _to;

        _dialTransform.localEulerAngles = new Vector3(_dialTransform.localEulerAngles.x, _dialTransform.localEulerAngles.y, adjustForDial);
    }
}
