/*
 * Drives a CanvasGroup's alpha from the lerp progress, fading in when shown and out when hidden.
 * Raycast blocking, interactability and an optional object's active state are all derived from
 * that alpha.
 */
using UnityEngine;

public class LerpCanvasGroup : LerpBehaviour {
	
	private const float _DISABLE_THRESHOLD = 0.99f;
	private const float _OBJECT_DISABLE_THRESHOLD = 0.01f;
	
	[SerializeField]
	private CanvasGroup _applyTo;
	[SerializeField]
	private bool _neverInteract;
	[SerializeField]
	private bool _alwaysInteract;
	[SerializeField]
	private GameObject _disableObject;
	private bool _show;
	private bool _preset;
	
	private void Start()
	{
		if (_applyTo == null) {
			_applyTo = GetComponent<CanvasGroup>();
		}
		if (_applyTo == null) {
			return;
		}
		if (_preset) {
			return;
		}
		// Unless SetVisible or SetVisibleInstant ran first, the starting visibility is read from
		// the group, with alpha above 0.99 counting as shown.
		_show = _applyTo.alpha > _DISABLE_THRESHOLD;
		_preset = true;
	}
	
	protected override void LerpUpdate(float progress)
	{
		base.LerpUpdate(progress);
		// When hiding, progress runs backwards, so progress 0.25 gives alpha 0.75.
		SetAlpha(_show ? progress : 1f -progress);
	}
	
	private void SetAlpha(float amount)
	{
		if (_applyTo == null) {
			_applyTo = GetComponent<CanvasGroup>();
		}
		if (_applyTo == null) {
			return;
		}
		_applyTo.alpha = amount;
		// Input is enabled only near full opacity, while the extra object stays active until alpha
		// is 0.01 or lower. The always flag is applied last, so it wins if both flags are set.
		bool blockRaycasts = amount > _DISABLE_THRESHOLD;
		bool matchObject = amount > _OBJECT_DISABLE_THRESHOLD;
		_applyTo.blocksRaycasts = blockRaycasts;
		_applyTo.interactable = blockRaycasts;
		if (_neverInteract) {
			_applyTo.blocksRaycasts = false;
			_applyTo.interactable = false;
		}
		if (_alwaysInteract) {
			_applyTo.blocksRaycasts = true;
			_applyTo.interactable = true;
		}
		if (_disableObject != null && _disableObject.activeSelf != matchObject) {
			_disableObject.SetActive(matchObject);
		}
	}
	
	public bool GetVisible()
	{
		return _show;
	}
	
	public void SetVisible(bool show)
	{
		// An unchanged value skips the fade only once visibility has been established; before that
		// it still starts one.
		if (_show == show && _preset) {
			return;
		}
		_preset = true;
		_show = show;
		LerpStart(0f);
	}
	
	public void SetVisibleInstant(bool show)
	{
		_preset = true;
		_show = show;
		SetAlpha(_show ? 1f : 0f);
	}
}
