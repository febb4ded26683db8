/*
 * Waits for the player to pick a simple chip and turns it into one of four bomb kinds chosen at
 * random. Enabling the component turns off normal control, shows the cross pane and starts the
 * selection loop. After one bomb is placed the component disables itself, which turns control back
 * on.
 */
using System.Collections;
using UnityEngine;
using UserInterface.States;

public class BoosterFinger : Booster<BoosterFinger> {
    private IEnumerator _running;

    private void OnEnable() {
        TurnController( false );

        if ( _running != null ) {
            StopCoroutine( _running );
        }
        _running = Finger();
        if (GameControl.Instance != null) {
            GameControl.Instance.ShowBoosterPane( "inGameCross" );
        }
        StartCoroutine( _running );
    }

    private void OnDisable() {
        if ( _running != null ) {
            StopCoroutine( _running );
        }
        TurnController( true );
    }

    private void TurnController( bool b ) {
        if( ControlAssistant.main == null ) {
            return;
        }
        ControlAssistant.main.enabled = b;
    }

    private IEnumerator Finger() {
        yield return StartCoroutine( Utils.WaitFor( SessionAssistant.main.CanIWait, 0.1f ) );

        Chip targetChip  = null;
        while( true ) {
            // A mouse press or the end of a touch selects a chip. Tapping anything other than a
            // simple chip leaves the loop waiting until the next tap replaces the target.
            if ( Input.GetMouseButtonDown( 0 ) || ( Input.touchCount > 0 && Input.GetTouch( 0 ).phase == TouchPhase.Ended ) ) {
                targetChip = ControlAssistant.main.GetChipFromTouch();
            }

            if( targetChip != null && targetChip.parentSlot != null && targetChip.parentSlot.slot != null ) {
                if( targetChip.gameObject.GetComponent<SimpleChip>() != null ) {
                    var slot = targetChip.parentSlot.slot;
                    AddBomb( slot.x, slot.y );
                    SessionAssistant.main.EventCounter();
                    break;
                }
            }
            yield return 0;
        }

        if (GameControl.Instance != null) {
            GameControl.Instance.ShowGamePane();
        }
        enabled = false;
    }

    private void AddBomb( int x, int y ) {
        // The integer Random.Range excludes its upper bound, so the values 0 to 3 each come up a
        // quarter of the time: simple, horizontal, vertical, and wild for 3.
        var bomb = Random.Range( 0, 4 );
        switch( bomb ) {
            case 0:
                FieldAssistant.main.AddPowerup( x, y, Powerup.SimpleBomb );
                break;
            case 1:
                FieldAssistant.main.AddPowerup( x, y, Powerup.HorizontalBomb );
                break;
            case 2:
                FieldAssistant.main.AddPowerup( x, y, Powerup.VerticalBomb );
                break;
            default:
                FieldAssistant.main.AddPowerup( x, y, Powerup.WildBomb );
                break;
        }
    }
}
