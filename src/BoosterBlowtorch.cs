/*
 * Lets the player swipe across a simple chip and turns it into a rocket that lines up with the
 * swipe. Enabling the component turns off control input, shows the blowtorch pane and starts a
 * loop that runs every frame and records where a press starts and ends. Once a press and release
 * on a simple chip complete, the torch animation plays, the rocket is placed and the component
 * disables itself. Disabling turns input back on and clears the swipe state.
 */
using System.Collections;
using static MatchResources;
using UnityEngine;
using UserInterface.States;
using Random = UnityEngine.Random;

public class BoosterBlowtorch : Booster<BoosterBlowtorch> {
    private IEnumerator _running;
    private bool _horizontal;
    private Chip _target;
    private Vector2 _initialPos;
    private Vector2 _targetPos;

    /// <summary>
    /// This is set on release; only then is the start and end pair complete and the swipe judged.
    /// </summary>
    private bool _dualComplete;

    private void OnEnable() {
        ResetEffect();
        AllowControlInput( false );

        if( _running != null ) {
            StopCoroutine( _running );
        }
        _running = CreationEffect();
        if (GameControl.Instance != null) {
            GameControl.Instance.ShowBoosterPane( "inGameBlowtorch" );
        }
        StartCoroutine( _running );
    }

    private void OnDisable() {
        if( _running != null ) {
            StopCoroutine( _running );
        }
        AllowControlInput( true );

        ResetEffect();
    }

    private void ResetEffect() {
        _horizontal = false;
        _target = null;
        _initialPos = Vector2.zero;
        _targetPos = Vector2.zero;

        _dualComplete = false;
    }

    private void AllowControlInput( bool b ) {
        if( ControlAssistant.main == null ) {
            return;
        }
        ControlAssistant.main.enabled = b;
    }

    private IEnumerator CreationEffect() {
        yield return StartCoroutine( Utils.WaitFor( SessionAssistant.main.CanIWait, 0.1f ) );

        while( true ) {
            // A new press clears _dualComplete, so a release left over from before cannot pair
            // with the new target.
            if( Input.GetMouseButtonDown( 0 ) || ( Input.touchCount > 0 && Input.GetTouch( 0 ).phase == TouchPhase.Began ) ) {
                _dualComplete = false;
                _target = ControlAssistant.main.GetChipFromTouch();
                _initialPos = ControlAssistant.main.GetTouchPosition();
            }
            if( Input.GetMouseButtonUp( 0 ) || ( Input.touchCount > 0 && Input.GetTouch( 0 ).phase == TouchPhase.Ended ) ) {
                _targetPos = ControlAssistant.main.GetTouchPosition();
                _dualComplete = true;
            }

            if( _target != null && _target.parentSlot != null && _target.parentSlot.slot != null && _dualComplete ) {
                var diff = _targetPos - _initialPos;
                // Ties count as horizontal: a swipe from (0,0) to (2,-2) gives 2 >= 2 and so a
                // horizontal rocket.
                _horizontal = Mathf.Abs( diff.x ) >= Mathf.Abs( diff.y );

                // If the release lands on a chip that is not a simple chip, the loop keeps waiting
                // for another swipe.
                if( _target.gameObject.GetComponent<SimpleChip>() != null ) {
                    var slot = _target.parentSlot.slot;
                    yield return AddBomb( slot );
                    break;
                }
            }

            yield return null;
        }

        if (GameControl.Instance != null) {
            GameControl.Instance.ShowGamePane();
        }
        enabled = false;
    }

    private IEnumerator AddBomb( Slot slot ) {
        var x = slot.x;
        var y = slot.y;

        var blowtorchAnim = Effect.GetBlowtorchResource();
        var spawn = blowtorchAnim != null ? Instantiate( blowtorchAnim ) : null;
        // Without the animation resource the rocket is placed at once. With it, the rocket appears
        // 1.2 seconds in, and the effect object is destroyed 2.1 seconds after that.
        if (spawn != null) {
            spawn.transform.position = slot.transform.position;
            yield return new WaitForSeconds(0.5f);
            AudioController.Instance.PlaySound("BlowTorch", 1, false, 0.1f, 0.0f, 1, false, false, 0.2f);
            yield return new WaitForSeconds(0.7f);
            FieldAssistant.main.AddPowerup(x, y, _horizontal ? Powerup.HorizontalBomb : Powerup.VerticalBomb);
            SessionAssistant.main.EventCounter();
            yield return new WaitForSeconds(2.1f);
            Destroy(spawn);
            yield return null;
        } else {
            FieldAssistant.main.AddPowerup( x, y, _horizontal ? Powerup.HorizontalBomb : Powerup.VerticalBomb );
            SessionAssistant.main.EventCounter();
            yield return null;
        }
    }
}
