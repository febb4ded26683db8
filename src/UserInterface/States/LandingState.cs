/*
 * Landing menu state. It names the scene, UI and sound package to load. On BeginState it
 * initializes events before the base setup and fetches config when the network is reachable and a
 * fetch is due. It then shows the currency bar, runs the celebrity, feed and tutorial checks, and
 * spawns a daily popup when asked. Escape returns to the title state. FromIndex stores the
 * caller's index, or -1 by default.
 */
using System;
using System.Linq;
using LANTAVAN.EventSystem;
using Mediators.Tutorial;
using LANTAVAN.Server;
using LANTAVAN.Utilities;
using UnityEngine;
using static LANTAVAN.Utilities.Extensions;
using UserInterface.Overlays;
using UserInterface.States;
using UserInterface.System;

namespace UserInterface.States
{
	public class LandingState : UiState
	{
		public LandingState() : base() { FromIndex = -1; }

		public LandingState(int fromIndex) : base() { FromIndex = fromIndex; }

	    public LandingState(bool showPopup) { FromIndex = -1; _showPopup = showPopup; }
        

		public int FromIndex { get; private set; }

        public override string SceneToLoad{ get { return "Menu"; } }

        protected override string UiToLoad { get { return "Ui_Landing"; } }

        protected override string SoundPackageToLoad { get { return "SoundPackages/LandingSoundPackage"; } }

        private bool _showPopup;

		public override void BeginState()
		{

            // Runs before base.BeginState, so the event mediator is initialized before the base
            // state setup.
            EventMediator.Init();


            base.BeginState();

            // Config is fetched only when reachable and a fetch is due; ConfigUpdate then runs the
            // version check.
            if (Reachability.IsReachable(false) && ConfigAssistant.ConfigFetchRequired())
                ConfigAssistant.RetrieveConfig(ConfigUpdate);

			CurrencyBar.Instance.Show(true);

            CelebrityHandler.CelebrityStartCheck();

            FeedHandler.Instance.SetFreezeOnCurrent(false);
            FeedHandler.Instance.TriggerContinuedFeed();
		    TutorialMediator.CheckForStep(GamePosition.Landing);
            
            if (_showPopup)
            {
                SpawnDailyPopup();
            }
        }

        public override void Escape()
        {
            base.Escape();
            StateMachine.LoadNewState(new TitleState());
        }

        private void SpawnDailyPopup()
        {
            // Skipped while any popup is open, before the "notification" tutorial checkpoint is
            // cleared, or when the chapter intro is due; the vendor may also return no popup.
            if (PopupMachine.IsPopupActive || !TutorialMediator.CheckPointsCleared.Contains("notification")) return;

            if (ChapterMediator.ShowChapterIntro == true) return;

            Popup popup = DailyPopupVendor.GetDailyPopup();
            if (popup != null)
            {
                PopupMachine.Spawn(popup, false);
            }
        }

        private void ConfigUpdate(ServerResult serverResult)
        {

            // The version check result is only logged here.
            if (VersionCheckPopup.VersionCheck(false))
            {
                Debug.Log("Binary update available");
            }
        }
	}
}
