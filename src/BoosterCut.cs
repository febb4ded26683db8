/*
 * The spatula booster: the player taps a chip and it is slapped off the board, crushing the block
 * and jelly in its slot. Enabling the component turns off normal control, shows the spatula pane
 * and waits for the next tap on a slot; once a chip is hit the component disables itself, which
 * turns control back on.
 */
using System.Collections;
using UnityEngine;
using UserInterface.States;

public class BoosterCut : Booster<BoosterCut> {
    private IEnumerator _running;

    private void OnEnable() {
        AllowControlInput( false );

        if( _running != null ) {
            StopCoroutine( _running );
        }
        _running = Cut();
        if (GameControl.Instance != null) {
            GameControl.Instance.ShowBoosterPane( "inGameSpatula" );
        }
        StartCoroutine( _running );
    }

    private void OnDisable() {
        if( _running != null ) {
            StopCoroutine( _running );
        }
        AllowControlInput( true );
    }

    private void AllowControlInput( bool b ) {
        if( ControlAssistant.main == null ) {
            return;
        }
        ControlAssistant.main.enabled = b;
    }

    private IEnumerator Cut() {
        yield return StartCoroutine( Utils.WaitFor( SessionAssistant.main.CanIWait, 0.1f ) );

        Slot slot = null;
        int presses = ControlAssistant.main.PressCount;
        while( slot == null ) {
            // Only a new press counts; a press on an empty slot keeps the booster waiting.
            if( ControlAssistant.main.PressCount != presses ) {
                presses = ControlAssistant.main.PressCount;
                Slot pressed = ControlAssistant.main.GetSlotFromTouch();
                if( pressed != null && pressed.GetChip() != null && !pressed.GetChip().destroying ) {
                    slot = pressed;
                }
            }
            yield return null;
        }

        var slapResource = MatchResources.Effect != null ? MatchResources.Effect.GetSpatulaResource() : null;
        var spawn = slapResource != null ? Instantiate( slapResource ) : null;
        if( spawn != null ) {
            spawn.transform.position = slot.transform.position;
        }
        AudioController.Instance.PlaySound( "Cratehit", 1, false, 0.1f, 0.0f, 1, false, false, 0.2f );
        yield return new WaitForSeconds( 0.3f );

        SessionAssistant.main.EventCounter();
        FieldAssistant.main.BlockCrush( slot.x, slot.y, false );
        FieldAssistant.main.JellyCrush( slot.x, slot.y );
        Chip chip = slot.GetChip();
        if( chip != null ) {
            MatchScore.ScoreFromBomb( chip );
            chip.DestroyChip();
        }

        yield return new WaitForSeconds( 0.5f );
        if( spawn != null ) {
            Destroy( spawn );
        }
        if (GameControl.Instance != null) {
            GameControl.Instance.ShowGamePane();
        }
        enabled = false;
    }
}
