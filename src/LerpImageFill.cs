/*
 * Animates an Image's fill: a 0–1 value is lerped from origin to target, and the shown fill is
 * that value mapped through _fillCurve.
 */
using UnityEngine;
using UnityEngine.UI;

public class LerpImageFill : LerpBehaviour {
	
	[SerializeField, Header("Image Data")]
	private Image _imageTarget;
	[SerializeField]
	protected AnimationCurve _fillCurve;
	private float _lerpOrigin;
	private float _lerpTarget;
	private float _previousValue;
	
	protected Image ImageTarget {
		get {
			if (_imageTarget == null) {
				_imageTarget = gameObject.GetComponent<Image>();
			}
			return _imageTarget;
		}
	}
	
	protected float PreviousValue {
		get {
			return _previousValue;
		}
	}
	
	protected override void LerpUpdate (float progress)
	{
		base.LerpUpdate(progress);
		_previousValue = Mathf.Lerp(_lerpOrigin, _lerpTarget, progress);
		ImageTarget.fillAmount = _fillCurve.Evaluate(_previousValue);
	}

	public virtual float SetTarget(float newTarget)
	{
		// The new run starts from the value the previous run had reached, so retargeting mid-lerp
		// does not jump. Targets are clamped to 0–1.
		LerpStart(0f);
		_lerpOrigin = _previousValue;
		_lerpTarget = Mathf.Clamp01(newTarget);
		// Returns the fill the image will end on, not the current one.
		return _fillCurve.Evaluate(_lerpTarget);
	}
	
	public virtual float SetTargetInstant(float newTarget)
	{
		// All three values are written so that a later SetTarget starts from here.
		LerpReset();
		newTarget = Mathf.Clamp01(newTarget);
		_lerpOrigin = newTarget;
		_lerpTarget = newTarget;
		_previousValue = newTarget;
		ImageTarget.fillAmount = _fillCurve.Evaluate(newTarget);
		return ImageTarget.fillAmount;
	}
}
