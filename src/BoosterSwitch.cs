/*
 * Grants one free swap. While active it turns on forceSwap, then waits for the next move, gives
 * that move back and disables itself; disabling also turns forceSwap off.
 */
using UnityEngine;
using System.Collections;
using UserInterface.States;

public class BoosterSwitch : Booster<BoosterSwitch> {
    private IEnumerator _running;

    private void OnEnable() {
        if( _running != null ) {
            StopCoroutine( _running );
        }
        _running = Switch();
        if ( GameControl.Instance != null ) {
            GameControl.Instance.ShowBoosterPane( "inGameSwap" );
        }
        StartCoroutine( _running );
    }

    private void OnDisable() {
        if( _running != null ) {
            StopCoroutine( _running );
        }
        AnimationAssistant.main.forceSwap = false;
    }

    private IEnumerator Switch() {
        yield return StartCoroutine( Utils.WaitFor( SessionAssistant.main.CanIWait, 0.1f ) );


        var currentEventCount = SessionAssistant.main.eventCount;
        var currentMovesCount = SessionAssistant.main.MovesRemaining;

        SessionAssistant.main.WeedSkip++;
        AnimationAssistant.main.forceSwap = true;
        // The loop keeps waiting until both the event count and the moves remaining have changed
        // from their starting values. A change to only one of them is not taken as the swap.
        while( currentEventCount == SessionAssistant.main.eventCount || currentMovesCount == SessionAssistant.main.MovesRemaining ) {
            yield return 0;
        }
        AnimationAssistant.main.forceSwap = false;
        SessionAssistant.main.MovesRemaining++;
        if (GameControl.Instance != null) {
            GameControl.Instance.ShowGamePane();
        }
        enabled = false;
    }
}
