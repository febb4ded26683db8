/*
 * Copies the session's remaining move count into the attached Text every frame. When a warning
 * animator is assigned, it switches the animator's "On" flag as moves drop to four or fewer or
 * rise back above four.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Text))]
public class MoveCounter : MonoBehaviour
{
    public Animator warnAnimator;

    Text label;
    bool _isWarn = false;
    int _warnMoves = 4;

    void Awake()
    {
        label = GetComponent<Text>();

        if (warnAnimator == null)
            return;

        warnAnimator.SetBool("On", false);
    }

    void Update()
    {
        int rem = SessionAssistant.main.MovesRemaining;

        label.text = rem.ToString();

        if (warnAnimator == null)
            return;

        // _isWarn mirrors the flag so SetBool fires only on a crossing, for example once when
        // going from 5 to 4.
        if (rem <= _warnMoves)
        {
            if (_isWarn)
                return;

            warnAnimator.SetBool("On", true);
            _isWarn = true;
        }
        else
        {
            if (!_isWarn)
                return;

            warnAnimator.SetBool("On", false);
            _isWarn = false;
        }
    }
}
