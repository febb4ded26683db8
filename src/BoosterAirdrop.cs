/*
 * Drops three simple bombs onto random simple chips, one after another, with plane, parachute and
 * crash sounds and an animation, then sets them all off together. Enabling the component turns off
 * control input, shows the airdrop pane and starts the sequence. When the sequence finishes it
 * disables the component, which turns input back on. _oddRun flips after each drop so the plane
 * animation alternates.
 */
using System.Collections;
using System.Collections.Generic;
using static MatchResources;
using UnityEngine;
using UserInterface.States;

public class BoosterAirdrop:Booster<BoosterAirdrop> {
    private const int _AMOUNT = 3;

    private IEnumerator _running;
    private bool _oddRun = false;
    private List<Chip> _spawns;

    private void OnEnable() {
        AllowControlInput( false );

        _oddRun = false;
        if( _running != null ) {
            StopCoroutine( _running );
        }
        _running = CreationEffect();
        if (GameControl.Instance != null) {
            GameControl.Instance.ShowBoosterPane( "inGameAirdrop" );
        }
        StartCoroutine( _running );
    }

    private void OnDisable() {
        if( _running != null ) {
            StopCoroutine( _running );
        }
        AllowControlInput( true );

        _oddRun = false;
    }

    private void AllowControlInput( bool b ) {
        if( ControlAssistant.main == null ) {
            return;
        }
        ControlAssistant.main.enabled = b;
    }

    private IEnumerator CreationEffect() {
        yield return StartCoroutine( Utils.WaitFor( SessionAssistant.main.CanIWait, 0.1f ) );
        _spawns = new List<Chip>( _AMOUNT );
        for( var i = 0; i < _AMOUNT; i++ ) {
            yield return AddBomb();
            _oddRun = !_oddRun;
        }

        // Null entries are skipped, including bombs that Unity already treats as destroyed; the
        // rest are destroyed together at the end.
        for( var i = 0; i < _spawns.Count; i++ ) {
            if( _spawns[i] == null ) {
                continue;
            }
            _spawns[i].DestroyChip();
        }

        yield return StartCoroutine( Utils.WaitFor( SessionAssistant.main.CanIWait, 0.1f ) );

        if (GameControl.Instance != null) {
            GameControl.Instance.ShowGamePane();
        }
        enabled = false;
    }

    private IEnumerator AddBomb() {
        var chips = FieldAssistant.main.GetAllSimpleChips();
        if( chips.Length == 0 ) {
            yield break;
        }
        if( System.Array.TrueForAll( chips, c => c == null || c.matching ) ) {
            yield break;
        }
        SimpleChip chip = null;
        // Chips are drawn again until one is found that is not currently matching.
        while( chip == null || chip.matching ) {
            chip = chips[Random.Range( 0, chips.Length )];
        }

        var slot = chip.chip.parentSlot;

        if( slot == null ) {
            yield break;
        }

        if( slot.slot == null ) {
            yield break;
        }

        var x = slot.slot.x;
        var y = slot.slot.y;

        if (GameControl.Instance != null) {
            AudioController.Instance.PlaySound("Plane", 1, false, 0.1f, 0.0f, 1, false, false, 0.2f);
            GameControl.Instance.PlayAirdrop( _oddRun );
        }

        var airdropAnim = Effect.GetAirdropResource();
        var spawn = airdropAnim != null ? Instantiate( airdropAnim ) : null;
        if (spawn != null) {
            spawn.transform.position = slot.slot.transform.position;
            // The animation's horizontal scale is mirrored on every other drop.
            if (!_oddRun) {
                var newLoc = spawn.transform.localScale;
                newLoc.x = -newLoc.x;
                spawn.transform.localScale = newLoc;
            }
        }

        // Each drop takes 2 seconds from the plane sound to the bomb: 0.7 seconds to the chute
        // sound, then 1 second to the crash, followed by a 0.3-second pause.
        yield return new WaitForSeconds(0.7f);

        AudioController.Instance.PlaySound("ChuteOpen", 1, false, 0.1f, 0.0f, 1, false, false, 0.2f);

        yield return new WaitForSeconds( 1f );

        AudioController.Instance.PlaySound("Cratehit", 1, false, 0.1f, 0.0f, 1, false, false, 0.2f);

        // The returned chip is kept so it can be destroyed after all three drops.
        _spawns.Add( FieldAssistant.main.AddPowerup( x, y, Powerup.SimpleBomb ) );
        SessionAssistant.main.EventCounter();

        yield return new WaitForSeconds( 0.3f );
    }
}
