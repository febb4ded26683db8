/*
 * Slides a RectTransform between a home position and that position plus _offsetPosition, using the
 * base tween. Offset picks the destination and starts from wherever the rect currently is, so
 * reversing mid-slide continues smoothly.
 */
using UnityEngine;

public class LerpBetween : LerpBehaviour
{
    [SerializeField]
    [Header("Positional Data")]
    private RectTransform _targetTransform;
    [SerializeField]
    private Vector2 _offsetPosition;

    private bool _toggled;
    private Vector2 _originalPosition;
    private Vector2 _targetPosition;
    //also serve as toggle when target == lerp origin and vice versa
    private Vector2 _lerpOrigin;
    private Vector2 _lerpTarget;

    protected override void LerpReset()
    {
        base.LerpReset();
        // Home is whatever anchored position the rect has when LerpReset runs, which the base
        // Awake triggers.
        _originalPosition = _targetTransform.anchoredPosition;
        // For example, a home of (0, 0) with an offset of (0, -200) gives a shown position of (0,
        // -200).
        _targetPosition = _originalPosition + _offsetPosition;
        _targetTransform.anchoredPosition = _originalPosition;
        _toggled = false;
    }

    public void Offset(bool show = true)
    {
        // A call that asks for the state already chosen is ignored, so a running slide is not
        // restarted.
        if(_toggled == show)
        {
            return;
        }

        _toggled = show;
        _lerpTarget = _toggled ? _targetPosition : _originalPosition;
        _lerpOrigin = _targetTransform.anchoredPosition;
        LerpStart(0f);
    }

    protected override void LerpUpdate(float progress)
    {
        base.LerpUpdate(progress);
        _targetTransform.anchoredPosition = Vector2.Lerp(_lerpOrigin, _lerpTarget, progress);
    }
}
