/*
 * At random intervals between _intervalMin and _intervalMax, picks one receiver and calls its
 * RecieveEffect, counting scaled or unscaled time. With _noRandomStreak and more than one
 * receiver, the same index is never picked twice in a row.
 */
using UnityEngine;

public class TitleRandomController : MonoBehaviour
{
    [SerializeField]
    private TitleRandomReciever[] _recievers;
    [SerializeField]
    private float _intervalMin;
    [SerializeField]
    private float _intervalMax;
    [SerializeField]
    private bool _noRandomStreak;
    [SerializeField]
    private bool _unscaledTime;

    private float _ticker;
    private float _target = -1f;
    private int _lastIndex = -1;

    void Start()
    {
        ResetTicker();
    }

    void ResetTicker()
    {
        _ticker = 0f;
        _target = Random.Range(_intervalMin, _intervalMax);
    }

    void Update()
    {
        // _target is -1 until Start runs ResetTicker, so no effect fires before then.
        if(_target < 0f)
        {
            return;
        }
        
        _ticker += _unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;

        if(_ticker < _target)
        {
            return;
        }

        _lastIndex = CallRandom();
        ResetTicker();
    }

    int CallRandom()
    {
        if(_recievers.Length <= 0)
        {
            return -1;
        }

        bool checkLast = _lastIndex >= 0 && _noRandomStreak && _recievers.Length > 1;
        // Draws from one fewer slot and moves values at or above the last index up by one. For
        // example, with 4 receivers and last index 2, it draws 0 to 2 and maps 2 to 3, giving 0, 1
        // or 3.
        int rand = Random.Range(0, checkLast ? _recievers.Length - 1 : _recievers.Length);
        if(checkLast && rand >= _lastIndex)
        {
            rand++;
        }

        if(_recievers[rand] != null)
        {
            _recievers[rand].RecieveEffect();
        }

        return rand;
    }
}
