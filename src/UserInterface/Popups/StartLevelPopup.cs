/*
 * Defines the LevelTarget score record and the popup that opens the start-level panel. LevelTarget
 * carries a score plus either a star count or a person, with the other left at 0 or empty, and
 * StartLevelControl reads it. StartLevelPopup loads Ui_StartLevel and hands its level index to the
 * control right after spawning.
 */
using UnityEngine;

using UserInterface.States;
using LANTAVAN.Server;
using UserInterface.System;

public struct LevelTarget {
    public int score;
    public int stars;
    public string person;

    public LevelTarget(int score, int stars) {
        this.score = score;
        this.stars = stars;
        this.person = string.Empty;
    }

    public LevelTarget(int score, string person) {
        this.score = score;
        this.person = person;
        this.stars = 0;
    }
}

namespace UserInterface.Popups {
    public class StartLevelPopup : Popup {
        private int _levelIndex;

        public StartLevelPopup(int index) {
            this._levelIndex = index;
        }

        protected override string UiToLoad { get { return "Ui_StartLevel"; } }

        protected override void SpawnUi(string resourceName) {
            base.SpawnUi(resourceName);

            var control = GetControl<StartLevelControl>();

            control.SetLevelIndex(_levelIndex);
        }
    }
}
