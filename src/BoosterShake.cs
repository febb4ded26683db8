/*
 * Shuffles the board once the session can wait. The static busy flag makes further activations
 * return early until the shuffle coroutine finishes.
 */
using UnityEngine;
using System.Collections;

public class BoosterShake:MonoBehaviour {
    public static bool busy = false;

    public void BoosterActivate()
    {
        if (busy)
        {
            return;
        }

        StartCoroutine( CreatingBombs() );
    }

    private bool running = false;

    void OnDisable()
    {
        if (running)
        {
            running = false;
            busy = false;
        }
    }

    private IEnumerator CreatingBombs() {
        busy = true;
        running = true;
        yield return StartCoroutine( Utils.WaitFor( SessionAssistant.main.CanIWait, 0.1f ) );

        yield return StartCoroutine( SessionAssistant.main.Shuffle( true ) );
        running = false;
        busy = false;
    }
}
