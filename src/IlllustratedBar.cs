/*
 * Sets up an achievement-level badge once, after the profile exists and the match has spawned. On
 * illustrated levels it shows the badge with the sprite for its star type, and it opens a details
 * popup on request.
 */
using UserInterface.System;
using UnityEngine.UI;
using LANTAVAN.AssetLibrary;

using UnityEngine;

[RequireComponent (typeof (Image))]
public class IlllustratedBar : MonoBehaviour {
    public IllustratedStarE type;
    public Image disPlay;
    bool _isSet;
    void Update () {
        if (_isSet) {
            return;
        }

        if (MatchMediator.CurrentProfile == null) {
            return;
        }

        if (!MatchRunner.IsSpawned ()) {
            return;
        }
        gameObject.SetActive (AchievementManager.IsIllustratedLevel);
        if (AchievementManager.IsIllustratedLevel) {
            gameObject.SetActive (true);
            var data = AchievementManager.CurrentIllustratedData;
            disPlay.sprite = AssetLibraryAssistant.Load<Sprite> (data.Icon ((int) type));
        } else {
            gameObject.SetActive (false);
        }
        // The flag keeps the setup to a single run; a deactivated object gets no further Update
        // calls in any case.
        _isSet = true;
    }

    public void OnIlllustrated () {
        PopupMachine.Spawn (new IlllustratedPopup (false), true);
    }
}
