/*
 * Every debug action routes to DebugDisabled, which only writes a log line, so using this menu
 * changes no game state. The overloads that take a value ignore it. BeginPopup also only logs, so
 * the serialized input fields and text are never read or written by this class.
 */
using LANTAVAN.Localization;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

namespace UserInterface.Popups
{
    public class GameDebugControl : PopupControl
    {
        [SerializeField]
        private InputField _resourceInput;

        [SerializeField]
        private InputField _indexInput, _moneyInput, _unlockToInput;

        [SerializeField]
        private Text _tutSetNameTxt;

        public void LoadRandom()
        {
            DebugDisabled();
        }

        public override void BeginPopup()
        {
            // Only logs. Nothing else runs when the popup begins.
            DebugDisabled();
        }
        public void LoadResource()
        {
            DebugDisabled();
        }

        /// <summary>
        /// The argument is ignored, as in every overload below.
        /// </summary>
        public void LoadResource(string toLoad)
        {
            DebugDisabled();
        }

        public void LoadIndex()
        {
            DebugDisabled();
        }

        public void LoadIndex(int toLoad)
        {
            DebugDisabled();
        }

        public void AddMoney()
        {
            DebugDisabled();
        }

        public void AddMoney(int toAdd)
        {
            DebugDisabled();
        }

        public void AddPremium()
        {
            DebugDisabled();
        }

        public void AddPremium(int toAdd)
        {
            DebugDisabled();
        }

        public void WinLevel()
        {
            DebugDisabled();
        }

        public void LoseLevel()
        {
            DebugDisabled();
        }

        public void FastTrack()
        {
            DebugDisabled();
        }

        public void UnlockFirstGrid()
        {
            DebugDisabled();
        }

        public void UnlockUpTo()
        {
            DebugDisabled();
        }

        public void SkipTutorial()
        {
            DebugDisabled();
        }

        public void Right()
        {
            DebugDisabled();
        }
        public void Left()
        {
            DebugDisabled();
        }

        public void SkipToCheckpoint()
        {
            DebugDisabled();
        }

        public void ForceTuteStep()
        {
            DebugDisabled();
        }

        private void LevelTutorialOverride(int levelIndex)
        {
            DebugDisabled();
        }


        /// <summary>
        /// The single body behind every action here: one Debug.Log line and nothing more.
        /// </summary>
        private static void DebugDisabled()
        {
            Debug.Log("Debug menu disabled - DEBUG_MENU not present.");
        }
    }
}
