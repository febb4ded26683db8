/*
 * Runs a tutorial tip popup whose closing depends on the CloseTrigger from its TipPopup: the next
 * match, a state change, a short delay or the next tap. BeginPopup spawns the optional extension
 * prefab, reads the trigger, callback and lock flags, and subscribes the needed handlers.
 * BeginPostAnimation applies the entry lock and shows the skip button. A Close that arrives
 * mid-animation is deferred through _closeAfterOpen and replayed later. Close and the skip path
 * both unsubscribe the handlers, but only Close runs the removal callback and applies the exit
 * lock.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UserInterface;
using UserInterface.System;
using Mediators.Tutorial;
using UserInterface.States;
using System;

public class TipControl : AnimatedPopupControl
{
	[SerializeField]
	RectTransform _extParent;
	[SerializeField]
	protected GameObject _extPrefab;
	[SerializeField]
	GameObject _spawnToAdd;
	
	TipAnimator _tipAnimator;
	GenericExtPrefab _spawnedExtPrefab;
	CloseTrigger _trigger;
	Action _onClose;
	
	/// <summary>
	/// Set when Close is called while the popup is still animating.
	/// </summary>
	bool _closeAfterOpen = false;
	
	[Header("Tip Information")]
	public string tipDescription;

	[SerializeField]
	string _animationName;
	[SerializeField]
	bool _forceNoEscape;

	bool _lockOnEntry = false, _lockOnExit = false;
    bool _opened = false;
    // The swap under way when the tip opened: its own cascade does not close a next-match tip.
    int _openSwap = -1;

	public override void BeginPopup()
	{
		base.BeginPopup();

        SpawnExt();

        TipPopup popup = GetPopup<TipPopup>();
        // Without a TipPopup no trigger, callback or locks are read, so only escape or an outside
        // Close can end the tip.
        if (popup == null) { return; }

        _trigger = popup.Trigger;
        if (_trigger == CloseTrigger.NextMatch)
        {
            // Remembers the swap event current at open, so the match cascade from that same swap
            // does not close the tip.
            _openSwap = SessionAssistant.main != null ? SessionAssistant.main.swapEvent : -1;
            MatchMediator.OnMatch += OnMatch;
        }
        else if (_trigger == CloseTrigger.StateChange)
        {           
            StateMachine.OnStateEnding += OnStateChange;
        }
        else if (_trigger == CloseTrigger.ShortDelay)
        {
            StartCoroutine(CloseAfterDelay());
        }

		_onClose = popup.OnRemove;

		_lockOnEntry = popup.LockGameOnEntry;
		_lockOnExit = popup.LockGameOnExit;

        TutorialMediator.OnTutorialSkip += OnSkip;
	}

	IEnumerator CloseAfterDelay()
	{
		yield return new WaitForSeconds(1.5f);
		Close();
	}

    void SpawnExt()
    {
        if(_extPrefab == null)
            return;

        GameObject obj = Instantiate(_extPrefab) as GameObject;
        if(obj == null)
            return;
        
        obj.transform.SetParent(_extParent, false);
        
        _spawnedExtPrefab = obj.GetComponent<GenericExtPrefab>();
		
		if(_spawnedExtPrefab != null)
       		_spawnedExtPrefab.TriggerOpen();
        
        if(_spawnToAdd != null)
        {
            // If _spawnToAdd is set but the extension is not a SpawnObjExtPrefab, the method
            // returns here and the TipAnimator below is never started.
            SpawnObjExtPrefab spawnObj = _spawnedExtPrefab as SpawnObjExtPrefab;
            if (spawnObj == null)
                return;
            
            spawnObj.SpawnItem(_spawnToAdd);
        }

		if(obj != null)
		{
			_tipAnimator = obj.GetComponent<TipAnimator>();
			// The spawned object must carry a TipAnimator.
			_tipAnimator.InitAnimation(_animationName, false);
		}
	}
    
	public override void BeginPostAnimation()
	{
        base.BeginPostAnimation();

		// The game control lock is applied only once the open animation has finished.
		ControlAssistant.LockGameControl = _lockOnEntry;

        _opened = true;

        if (_closeAfterOpen)
        {
            _closeAfterOpen = false;
            Close();
        }

        TutorialSkipButton.Show();
	}

	private void OnMatch()
	{
		// A match from the opening swap is ignored; the first match from any later swap closes the
		// tip.
		if (SessionAssistant.main != null && SessionAssistant.main.swapEvent == _openSwap) return;
		MatchMediator.OnMatch -= OnMatch;
		Close();
	}
	
	private void OnStateChange(IState state)
	{
		StateMachine.OnStateEnding -= OnStateChange;
		Close();
	}
	
	private void Update()
	{
        // Picks up a deferred close once animation ends; NextTap tips close on a release only
        // after the open has finished.
        if (_closeAfterOpen && !IsAnimating)
        {
            _closeAfterOpen = false;
            Close();
        }
		else if(_trigger == CloseTrigger.NextTap && Input.GetMouseButtonUp(0) && _opened)
		{
			Close();			
		}
    }
	
	public override void Escape()
	{
		if(IsAnimating)
		{
			return;
		}
		
		// Precedence is a TipEscapeOverride component first, then the tutorial skip, then the
		// default escape for NextTap tips only; any other tip ignores escape.
		var escapeOverride = GetComponent<TipEscapeOverride>();
		if(escapeOverride != null)
		{
			escapeOverride.EscapeOverride();
		}
        else if (TutorialSkipButton.ShowingTipPopup())
        {
            TutorialSkipButton.SkipSet();
        }
		else if(_trigger == CloseTrigger.NextTap)
        {
        	base.Escape();
        }
	}
		
	/// <summary>
	/// The skip path removes the handlers and always unlocks the game, but it calls base.Close
	/// directly, so the removal callback and exit lock are not applied.
	/// </summary>
	private void OnSkip()
	{
		if(_trigger == CloseTrigger.NextMatch)
        {
            MatchMediator.OnMatch -= OnMatch;
        }
        else if(_trigger == CloseTrigger.StateChange)
        {
            StateMachine.OnStateEnding -= OnStateChange;
        }

		if(_spawnedExtPrefab != null)
			_spawnedExtPrefab.TriggerClose();

        ControlAssistant.LockGameControl = false;

        TutorialMediator.OnTutorialSkip -= OnSkip;

		base.Close();
	}
	
	public override void Close ()
	{
        // The close is deferred and retried once animation stops.
        if (IsAnimating)
        {
            _closeAfterOpen = true;
            return;
        }

        TutorialSkipButton.Remove();
		
		// The caller's removal callback runs before the popup itself closes.
		if(_onClose != null)
			_onClose();
		
	    ControlAssistant.LockGameControl = _lockOnExit;
		
        // Both handlers are removed whatever the trigger, so this step does not branch on it.
        MatchMediator.OnMatch -= OnMatch;
        StateMachine.OnStateEnding -= OnStateChange;
		
        TutorialMediator.OnTutorialSkip -= OnSkip;

        base.Close();
		
		if(_spawnedExtPrefab != null)
			_spawnedExtPrefab.TriggerClose();
	}
}
