/*
 * Fades out the booster tutorial tip on the first touch or left click, then tells GameControl to
 * hide it after the fade plus one frame. Taps only count once a buffer of server time has passed
 * since the tip was enabled, and only while no popup is open.
 */
using UnityEngine;
using System;
using System.Collections;
using BraleTix.Net;
using UserInterface.States;
using UserInterface.System;

public class BoosterTipRemover : MonoBehaviour
{
    [SerializeField]
    private float _bufferTime = 2.8f;
    [SerializeField]
    private LerpCanvasGroup _canvasGroup = null;
    [SerializeField]
    private float _lerpTime = 0.2f;

    private DateTime _spawnTime;

    private IEnumerator _hidingRoutine = null;

    void OnEnable()
    {
        _canvasGroup.SetVisibleInstant(true);
        // The enable time is taken from the server clock so the buffer in Update is measured on
        // the same clock.
        _spawnTime = NetManager.Instance.ServerTimeUTC;
    }

    private void Update()
    {
        if (PopupMachine.IsPopupActive)
        {
            return;
        }

        // With the default 2.8 s buffer, any tap made in the first 2.8 s of server time after
        // enabling is ignored.
        if (NetManager.Instance.ServerTimeUTC - _spawnTime < TimeSpan.FromSeconds(_bufferTime))
        {
            return;
        }

        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
        {
            HideTip();
        }
    }

    private void HideTip()
    {
        // A running fade is stopped so that only one hiding coroutine is ever active.
        if (_hidingRoutine != null)
        {
            StopCoroutine(_hidingRoutine);
        }
        _hidingRoutine = HideDelayed();
        StartCoroutine(_hidingRoutine);        
    }

    private IEnumerator HideDelayed()
    {
        _canvasGroup.SetLerpTime(_lerpTime);
        _canvasGroup.SetVisible(false);
        
        // Waits as long as the fade and then one more frame, so the tip is fully transparent
        // before it is hidden.
        yield return new WaitForSeconds(_lerpTime);
        yield return null;
        GameControl.HideBoosterTutTip();
    }
}
