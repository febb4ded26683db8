/*
 * Title screen state: loads the Menu scene with the title UI and no sound package. Beginning it
 * checks localisation updates, hides the currency bar, initialises PolaroidTracker, fires
 * analytics and runs a version check. Escape asks for confirmation before logging out and
 * quitting.
 */
using LANTAVAN.Server;
using UnityEngine;
using UserInterface.Overlays;
using UserInterface.Popups;

namespace UserInterface.States
{
    /// <summary>
    /// Title screen
    /// </summary> 
    public class TitleState : System.UiState
    {
        public override string SceneToLoad { get { return "Menu"; } }
        protected override string UiToLoad { get { return "Ui_Title"; } }
        protected override string SoundPackageToLoad { get { return null; } }

        public override void BeginState()
        {
            base.BeginState();

            LocalizationUpdate.Check();

            CurrencyBar.Instance.Hide(true);

            PolaroidTracker.Init();
            AnalyticsMediator.FireEvent("States:TitleState");

            // A true result from VersionCheck only adds a debug log in this method.
            if(VersionCheckPopup.VersionCheck(false))
            {
                Debug.Log("Binary update available");
            }
        }

        public override void Escape()
        {
            base.Escape();

            // Yes uses the reject style and runs QuitCallBack; No has no callback.
            System.PopupMachine.Spawn(new GenericPopup("quitConfTitle", "quitConfBody", CloseTrigger.HandleSelf)
                .AddButton("quitConfYes", ButtonStyle.Reject, QuitCallBack)
                .AddButton("quitConfNo", ButtonStyle.Confirm, null), false);
        }

        private void QuitCallBack()
        {
            // The social network logout runs before the application quits.
            SocialModule.SocialMediator.FenreNixNetwork.Logout();
            UnityEngine.Application.Quit();
        }
    }
}
