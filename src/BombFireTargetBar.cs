/*
 * Shows, for bomb-fire levels, how many blasts each slot still needs, writes each remaining count
 * into the current profile and ticks slots that reach zero. Update waits until the match has
 * spawned and a payload exists, runs OnFirst once for each new payload, then refreshes every slot
 * each frame. For any other level target the whole bar is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class BombFireTargetBar : MonoBehaviour {
    public Transform[] items;
    public Text[] counters;
    public Image[] icons;
    public GameObject[] ticks;

    void OnFirst () {
        _cache = MatchMediator.CurrentPayload;
        _active = false;
        // A fresh array is made for each payload, sized by counters, while Update indexes it per
        // item, so items, counters and ticks need matching lengths.
        MatchMediator.CurrentProfile.bombFireTargetCounters = new int[counters.Length];
        MatchMediator.CurrentProfile.bombFireTargetIcons = icons;
        if (MatchMediator.CurrentProfile.target == FieldTarget.BombFire) {
            _active = true;
        } else {
            for (int i = 0; i < items.Length; i++) {
                if (items[i] != null) {
                    items[i].gameObject.SetActive (false);
                }
            }
        }
    }

    GameObject _cache;
    bool _active = true;
    void Update () {
        if (!MatchRunner.IsSpawned ())
            return;
        if (!MatchMediator.CurrentPayload)
            return;
        if (_cache != MatchMediator.CurrentPayload)
            OnFirst ();
        if (!_active)
            return;
        if (MatchMediator.CurrentProfile.target != FieldTarget.BombFire) {
            for (int i = 0; i < items.Length; i++) {
                if (items[i] != null) {
                    items[i].gameObject.SetActive (false);
                }
            }
            return;
        }
        for (int i = 0; i < items.Length; i++) {
            int max = MatchMediator.CurrentProfile.bombCount[i];
            if (max <= 0) {
                items[i].gameObject.SetActive (false);
                continue;
            }
            // The remaining count is the goal minus the blasts recorded so far, clamped at zero: a
            // goal of 5 with 7 blasts shows 0 and the tick.
            int count = Mathf.Max (max - ExplosionTracker.GetByIndex (i), 0);
            ticks[i].gameObject.SetActive (count <= 0);
            counters[i].text = count > 0 ? count.ToString () : string.Empty;
            MatchMediator.CurrentProfile.bombFireTargetCounters[i] = count;
        }
    }
}
