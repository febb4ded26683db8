/*
 * Describes the gameplay state: the scene, UI prefab and sound package it loads, and the popups
 * preloaded alongside them. It carries the level index chosen by whoever created it, and
 * GameControl reads that index to load the level. On entry it hides the currency bar and stops the
 * continued feed. The back action opens the pause popup.
 */
#region Using Statements

using UnityEngine;
using UserInterface.System;
using UserInterface.Popups;
using UserInterface.Overlays;

#endregion

namespace UserInterface.States
{
    /// <summary>
    /// The gameplay state.
    /// </summary>
    public class GameState : UiState
    {
        /// <summary>
        /// The index is fixed here and only read afterward, as the setter is private.
        /// </summary>
        public GameState(int levelIndex)
        {
            LevelIndex = levelIndex;
        }

        #region Constants

        public override string SceneToLoad
        {
            get { return "Game"; }
        }

        protected override string UiToLoad
        {
            get { return "Ui_Game"; }
        }

        protected override string SoundPackageToLoad
        {
            get { return "SoundPackages/GameSoundPackage"; }
        }

        #endregion

        #region Virtual

        /// <summary>
        /// The win, lose, pause and win-strip popups are preloaded with the state so they are ready
        /// when the level ends or pauses.
        /// </summary>
        protected override string[] GetPreloadResources()
        {
            return new string[] { "ui_WinStrip", "Ui_Win", "Ui_Lose", "Ui_LoseFinal", "Ui_Pause" };
        }

        #endregion

        #region Overrides

        public override void BeginState()
        {
            base.BeginState();
            
            // The currency bar and feed belong to the menus, so they are put away while a level is
            // played.
            CurrencyBar.Instance.Hide(true);
            FeedHandler.Instance.StopContinuedFeed();

        }

        public override void Escape()
        {
            base.Escape();
            
            // Unlike GameControl.TapOptions, back opens the pause popup even when the game is
            // over.
            PopupMachine.Spawn(new PausePopup(), false);
        }

        #endregion

        #region Properties

        public int LevelIndex { get; private set; }


        #endregion

    }
}
