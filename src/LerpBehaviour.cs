/*
 * Runs a single eased 0-to-1 tween. LerpStart arms it, and each Update advances progress by frame
 * time divided by _lerpTime. Progress is clamped at 1, which stops the tween. Each frame the
 * curve-shaped value goes to the subclass's LerpUpdate. Awake calls LerpReset, so subclass resets
 * run at startup.
 */
using UnityEngine;

public abstract class LerpBehaviour : MonoBehaviour
{
    [SerializeField]
    private float _lerpTime = 0.3f;
    [Header("Lerp Data")]
    [SerializeField]
    private AnimationCurve _lerpCurve;
    [SerializeField]
    private bool _useUnscaledTime;

    private bool _active;
    private float _lerpProgress;

    void Awake()
    {
        LerpReset();
    }

    void Update()
    {
        if(!_active)
        {
            return;
        }

        // Progress grows by 1/_lerpTime per second. For example, 0.3 seconds at 60 fps adds about
        // 0.056 per frame, so the tween finishes in roughly 18 frames.
        _lerpProgress += (_useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) / _lerpTime;
        if(_lerpProgress >= 1f)
        {
            _lerpProgress = 1f;
            _active = false;
        }

        // The finishing frame still reaches LerpUpdate, with the curve evaluated at exactly 1.
        LerpUpdate(_lerpCurve.Evaluate(_lerpProgress));
    }

    protected virtual void LerpUpdate(float progress)
    {
    }

    protected virtual void LerpReset()
    {
        _active = false;
        _lerpProgress = 0f;
    }
    
    protected void LerpStart(float initialProgress = 0f)
    {
        _active = true;
        _lerpProgress = initialProgress;
    }

    public void SetLerpTime(float time)
    {
        _lerpTime = time;
    }
}
