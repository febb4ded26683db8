/*
 * A stone obstacle that crumbles when a match or special hits it: DestroyFromChip shrinks it,
 * spawns a crush effect, removes it from its slot and destroys the object. While crumbling it
 * holds the session's matching counter. It reports its removal to SpecialSpawnTracker once per
 * enable, whichever comes first of crumbling, pool return or object destruction.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Chip))]
public class StoneChip : ChipDestroyable
{
    public Chip chip;
    private bool mMatching = false;
    private bool _trackingReported;

    /// <summary>
    /// Changes SessionAssistant.main.matching only on a real transition, so setting the same value
    /// twice never counts twice.
    /// </summary>
    public bool matching {
        get { return mMatching; }
        set {
            if (value == mMatching) {
                return;
            }

            mMatching = value;
            if (mMatching) {
                SessionAssistant.main.matching++;
            }
            else {
                SessionAssistant.main.matching--;
            }
        }
    }

    private void OnDestroy() {
        // Gives back the matching count if the object is destroyed while crumbling.
        matching = false;
        ReportTracking();
    }

    void OnEnable(){
        // Re-arms the report for a pooled reuse.
        _trackingReported = false;
    }

    void Awake(){
        chip = GetComponent<Chip>();
        chip.chipType = "SimpleChip";
    }

    private void ReportTracking() {
        if (_trackingReported) {
            return;
        }

        _trackingReported = true;
        SpecialSpawnTracker.RemoveSpecial(SpecialSpawnTracker.SpecialType.Stone);
    }

    public override void OnChipReturn(){
        base.OnChipReturn();
        ReportTracking();
    }

    IEnumerator DestroyChipFunction(){
        matching = true;

        AudioController.Instance.PlaySound("Cratehit", 1f, true, 0.1f, 0f, 1f, false, false, 0.2f);

        GetComponent<Animation>().Play("Minimizing");
        ReportTracking();
        yield return new WaitForSeconds(0.1f);

         matching = false;
         chip.ParentRemove();

         GameObject o = MatchResources.Item.GetStoneCrush();
         o.transform.position = transform.position;

         while (GetComponent<Animation>().isPlaying){
               yield return 0;
         }

        Destroy(gameObject);
    }

    override public void DestroyFromChip(){
        StartCoroutine(DestroyChipFunction());
    }

    override public bool DoesBlockSpecials(){
        return true;
    }

}
