/*
 * A popup for the debug menu that loads the "Ui_GameDebug" UI. The private constructor stops other
 * classes from building one directly.
 */
using UnityEngine;
using UserInterface.System;

namespace UserInterface.Popups
{
    public class GameDebugPopup : Popup
    {
        private GameDebugPopup() { }
        protected override string UiToLoad
        {
            get
            {
                return "Ui_GameDebug";
            }
        }

        public override void Begin()
        {
            base.Begin();
            // A time scale of 0 freezes scaled time while the popup is open.
            Time.timeScale = 0;
        }

        public override void End()
        {
            base.End();
            // Resets time to normal speed, 1, not to any earlier value.
            Time.timeScale = 1;
        }

        public static void SpawnSelf()
        {

        }
    }
}
