/*
 * Tracks the six colour goals of a level: it shows each colour's chip sprite, the amount still to
 * collect and a tick, and copies the counts and icons into the current profile. OnFirst runs once
 * for each new payload and keeps the bar active only if the level target appears in the ModeMask's
 * visible list. Otherwise it hides all six items.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorTargetBar : MonoBehaviour {
    public Transform[] items;
    public Text[] counters;
    public Image[] icons;
    public GameObject[] ticks;

    ModeMask _modeMask;
    GameObject _cache;
    bool _active = true;
    void Awake () => _modeMask = GetComponent<ModeMask> ();
    void OnFirst () {
        _cache = MatchMediator.CurrentPayload;
        if (!_modeMask)
            return;
        _active = false;
        MatchMediator.CurrentProfile.colorTargetCounters = new int[counters.Length];
        MatchMediator.CurrentProfile.colorTargetIcons = new Image[icons.Length];
        UpdateIcons ();
        foreach (var target in _modeMask.visibleMask) {
            if (MatchMediator.CurrentProfile.target == target) {
                _active = true;
                return;
            }
        }
        for (int i = 0; i < 6; i++) {
            items[i].gameObject.SetActive (false);
        }
    }

    void UpdateIcons () {
        // Only as many chip ids as both the colour mask and the icon array hold are applied; a
        // missing sprite keeps the icon's current one.
        int l = Mathf.Min (MatchMediator.CurrentProfile.colorMask.Length, icons.Length);
        for (int i = 0; i < l; i++) {
            int id = MatchMediator.CurrentProfile.colorMask[i];
            var sprite = MatchResources.Chips.GetSprite (id);
            if (sprite != null) {
                icons[i].sprite = sprite;
            }
            MatchMediator.CurrentProfile.colorTargetIcons[i] = icons[i];
        }
    }

    void Update () {
        if (!MatchRunner.IsSpawned ())
            return;
        if (!MatchMediator.CurrentPayload)
            return;
        if (_cache != MatchMediator.CurrentPayload)
            OnFirst ();
        if (!_active)
            return;
        for (int i = 0; i < 6; i++) {
            // Negative session counts clamp to zero, so an overshot goal still reads as met.
            int me = Mathf.Max (SessionAssistant.main.countOfEachTargetCount[i], 0);
            int max = MatchMediator.CurrentProfile.countOfEachTargetCount[i];
            if (max <= 0) {
                items[i].gameObject.SetActive (false);
                continue;
            }
            // Comparing the tick's state before and after the update plays the sound only when it
            // changes, not on every frame.
            bool on = ticks[i].activeSelf;
            ticks[i].gameObject.SetActive (me <= 0);
            if (ticks[i].activeSelf != on) {
                AudioController.Instance.PlaySound ("TickSound", 1f, false, 0.1f, 0f, 1f, false, false, 0.2f);
            }
            counters[i].text = me > 0 ? me.ToString () : string.Empty;
            MatchMediator.CurrentProfile.colorTargetCounters[i] = me;
        }
    }
}
