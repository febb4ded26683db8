/*
 * Shows how many plates remain on the field, mirrors that count into the current profile and shows
 * the tick once none are left. A new payload is detected by reference and triggers a one-time
 * setup that hands the icon to the profile.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Text))]
public class BlockCounter : MonoBehaviour {
    public Image icon;
    public GameObject tick;
    Text label;
    int count;

    void Awake () => label = GetComponent<Text> ();

    void OnEnable () {
        Update ();
    }

    GameObject _cache;
    int _max;
    void Update () {
        if (!FieldAssistant.main)
            return;
        if (!MatchMediator.CurrentPayload)
            return;
        if (_cache != MatchMediator.CurrentPayload)
            OnFirst ();
        count = FieldAssistant.main.GetPlateCount ();
        // A count of zero or less leaves the label empty, so the tick alone marks completion.
        label.text = count > 0 ? count.ToString () : string.Empty;
        MatchMediator.CurrentProfile.blockCounter = count;
        tick.gameObject.SetActive (count <= 0);
    }

    void OnFirst () {
        _cache = MatchMediator.CurrentPayload;
        _max = FieldAssistant.main.GetPlateCount ();
        MatchMediator.CurrentProfile.blockIcon = icon;
    }
}
