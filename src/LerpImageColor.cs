/*
 * Lerps an Image between an original and a target colour. SetStatus picks the direction, and
 * LerpReset snaps the image back to the original.
 */
using UnityEngine;
using UnityEngine.UI;

public class LerpImageColor : LerpBehaviour {
	
	[SerializeField, Header("Image Data")]
	private Image _imageTarget;
	private bool _inverse;
	[SerializeField]
	private Color _originalColor = Color.white;
	[SerializeField]
	private Color _targetColor = new Color(1f, 1f, 1f, 0f);
	
	public void SetColors(Color original, Color target)
	{
		_originalColor = original;
		_targetColor = target;
		LerpReset();
	}
	
	public void SetStatus(bool lerped)
	{
		// A repeated call with the same status is ignored, so the running fade is not restarted.
		if (_inverse == lerped) {
			return;
		}
		_inverse = lerped;
		LerpStart(0f);
	}
	
	protected override void LerpReset()
	{
		if (_imageTarget == null) {
			_imageTarget = GetComponent<Image>();
		}
		base.LerpReset();
		_inverse = false;
		SetImageColor(_originalColor);
	}
	
	protected override void LerpUpdate(float progress)
	{
		base.LerpUpdate(progress);
		// The normal direction moves from target to original, and the inverse from original to
		// target, so SetStatus(true) ends on the target colour.
		if (!_inverse) {
			SetImageColor(Color.Lerp(_targetColor, _originalColor, progress));
		} else {
			SetImageColor(Color.Lerp(_originalColor, _targetColor, progress));
		}
	}	
	
	private void SetImageColor(Color newColor)
	{
		if (_imageTarget == null) {
			return;
		}
		_imageTarget.color = newColor;
	}
	
}
