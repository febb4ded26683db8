/*
 * Shows a hint hand after the player has been idle for _timeBeforeShow seconds and hides it on any
 * touch or click. By default it stops for good after the first input and pauses while a popup is
 * open.
 */
using UnityEngine;
using UserInterface.System;

public class TipHandWhenInactive : MonoBehaviour 
{
    [SerializeField]
    Animator _handAnimator;
    [SerializeField]
    string _animatorBool = "On";
    [SerializeField]
    float _timeBeforeShow = 10f;
    [SerializeField]
    bool _stopAfterInput = true;
    [SerializeField]
    bool _ignoreWhenPopupActive = true;

    float _ticker= 0f;
    bool _input = false;

    bool _on = false;

	// Use this for initialization
	void Start () 
    {
        _ticker = 0f;
        _input = false;
        _on = false;

        _handAnimator.SetBool(_animatorBool, false);
	}

    void Update()
    {
        if (_input && _stopAfterInput)
            return;

        // While a popup is active the timer neither advances nor resets.
        if (_ignoreWhenPopupActive && PopupMachine.IsPopupActive)
            return;

        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
        {
            _ticker = 0f;
            if (_stopAfterInput)
                _input = true;

            if (_on)
            {
                _handAnimator.SetBool(_animatorBool, false);
                _on = false;
            }

            return;
        }

        // With the default 10 seconds, the hand turns on in the first frame where idle time
        // reaches 10, and the bool is set again every frame after that.
        _ticker += Time.deltaTime;

        if (_ticker < _timeBeforeShow)
            return;

        _handAnimator.SetBool(_animatorBool, true);
        _on = true;
    }

    public void IgnoreWhenPopupActive(bool isUse)
    {
        _ignoreWhenPopupActive = isUse;
    }
}
