/*
 * Once the session can wait, adds one bomb of each of five kinds to the board, 0.1 seconds apart.
 * The static busy flag is shared by every instance, so an activation made while a run is in
 * progress is ignored.
 */
using System.Collections;
using UnityEngine;

public class BoosterFreeBombs:MonoBehaviour {
    public static bool busy = false;

    public void BoosterActivate() {
        if( busy ) {
            return;
        }
        // Nothing starts when the board holds no simple chips.
        if( FieldAssistant.main.GetAllSimpleChips().Length == 0 ) {
            return;
        }
        StartCoroutine( CreatingBombs() );
    }

    // Deactivating or destroying the object stops the coroutine before it clears the flag.
    void OnDisable() {
        busy = false;
    }

    private IEnumerator CreatingBombs() {
        busy = true;
        yield return StartCoroutine( Utils.WaitFor( SessionAssistant.main.CanIWait, 0.1f ) );

        SessionAssistant.main.EventCounter();
        FieldAssistant.main.AddPowerup( Powerup.SimpleBomb );
        yield return new WaitForSeconds( 0.1f );
        FieldAssistant.main.AddPowerup( Powerup.CrossBomb );
        yield return new WaitForSeconds( 0.1f );
        FieldAssistant.main.AddPowerup( Powerup.HorizontalBomb );
        yield return new WaitForSeconds( 0.1f );
        FieldAssistant.main.AddPowerup( Powerup.VerticalBomb );
        yield return new WaitForSeconds( 0.1f );
        FieldAssistant.main.AddPowerup( Powerup.WildBomb );
        busy = false;
    }
}
