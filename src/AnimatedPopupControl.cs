/*
 * Wraps a popup's opening and closing in an Animator sequence. BeginPopup and Close each play a
 * sound and start AnimationDelay, which fades the background, fires the Open or Close trigger and
 * waits until the animator's current state carries the matching tag. It then clears IsAnimating
 * and calls the post-animation hook. The base Close runs only from ClosePostAnimation, after the
 * close animation has settled.
 */
using System;
using System.Collections;
using UnityEngine;

public class AnimatedPopupControl : UserInterface.System.PopupControl
{
	private const string OPEN_ANIM = "PopupOnscreen";
	private const string CLOSE_ANIM = "PopupOutscreen";
	
	[SerializeField]
	private Animator _animationController;
	[SerializeField]
	private LerpImageColor _backgroundFade;
	
	//play open animation
	public override void BeginPopup()
	{
		AudioController.Instance.PlaySound("panelWooshOn", oneInstance: true, delay: 0.2f, overrideVolume: 1.0f);
		base.BeginPopup();
		StartCoroutine(AnimationDelay(true, BeginPostAnimation));
	}
	
	//play close animation
	public override void Close()
	{
		// A close requested while an animation is running is dropped, not queued, so a second
		// close during the open animation does nothing.
		if (IsAnimating) {
			return;
		}
		
		AudioController.Instance.PlaySound("panelWooshOff", oneInstance: true, delay: 0.2f, overrideVolume: 1.0f);
		StartCoroutine(AnimationDelay(false, ClosePostAnimation));
	}
	
	public void RemoveOverlay(bool isRemove = true)
	{
		_backgroundFade.gameObject.SetActive(!isRemove);
	}
	
	//run an animation for a popup
	private IEnumerator AnimationDelay(bool open, Action callback)
	{
		bool closedStateReached = false;
		IsAnimating = true;
		yield return null;
		if (open) {
			if (_backgroundFade != null) {
				_backgroundFade.SetStatus(true);
			}
		} else {
			if (_backgroundFade != null) {
				_backgroundFade.SetStatus(false);
			}
		}
		yield return null;
		
		//trigger the animation
		_animationController.SetTrigger(open ? "Open" : "Close");
		yield return null;
		// The animator's open and close states must carry these tags, because this loop exits only
		// once a matching state is current. States are skipped during a transition so the outgoing
		// state's tag is not read as arrival.
		while (!closedStateReached) {
			//loop until the corresponding animation is reached
			if (!_animationController.IsInTransition(0)) {
				var result = _animationController.GetCurrentAnimatorStateInfo(0);
				closedStateReached = result.IsTag(open ? OPEN_ANIM : CLOSE_ANIM);
			}
			yield return new WaitForEndOfFrame();
		}
		IsAnimating = false;
		if (callback != null) {
			callback();
		}
	}
	
	protected bool IsAnimating { get; private set; }
	
	public virtual void BeginPostAnimation()
	{
		
	}
	
	/// <summary>
	/// Deferring base.Close keeps the UI alive until the close animation ends, since base.Close
	/// ends the Popup, which destroys the spawned object.
	/// </summary>
	public virtual void ClosePostAnimation()
	{
		base.Close();
	}
}
