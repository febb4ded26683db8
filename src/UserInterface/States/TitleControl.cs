/*
 * Runs the title screen. Start checks tutorial steps, initialises the social SDK and shows either
 * the Connect or the Play button. A static flag keeps the last seen login status across screens.
 * Update polls login each frame, so the buttons switch as soon as the status changes. Play and the
 * post-login PlayGame send players who have not cleared the intro checkpoint through the comic
 * first, then to the landing state. Other buttons open options or the game-service achievements,
 * initialising and logging in first when needed.
 */
using UnityEngine;
using System;
using System.Linq;
using SocialModule;
using LANTAVAN.Server;
using LANTAVAN.Utilities;
using Mediators.Tutorial;
using UserInterface.Overlays;
using UserInterface.Popups;
using Object = UnityEngine.Object;

namespace UserInterface.States
{
    /// <summary>
    /// Title screen controller
    /// </summary>
    public class TitleControl : System.UiControl
    {
        /// <summary>
        /// Static so that Start chooses buttons from the status last seen by any title screen
        /// instance, before Update polls again.
        /// </summary>
        private static bool connected = false;

        public GameObject playButton;
        public GameObject connectButton;

        void Start()
        {
            TutorialMediator.CheckForStep(GamePosition.Transfer);
            TutorialMediator.CheckForStep(GamePosition.Title);

            ChefSDK.GetInstance().fenrenixInit();

            connectButton.SetActive(!connected);
            playButton.SetActive(connected);
        }

        void Update()
        {
            // This local shadows the static field; the class-qualified name below reads the stored
            // value.
            bool connected = SocialModule.SocialMediator.LoggedInToFenreNix();

            if (connected != TitleControl.connected)
            {
                TitleControl.connected = connected;

                connectButton.SetActive(!connected);
                playButton.SetActive(connected);
            }
        }
        
        public void Play()
        {
            // The comic's completion callback loads the landing state, so the intro always runs
            // before it.
            if(!TutorialMediator.CheckPointsCleared.Contains("intro"))
                System.StateMachine.LoadNewState(new ComicState(delegate { System.StateMachine.LoadNewState(new LandingState(true)); }));
            else
                System.StateMachine.LoadNewState(new LandingState(true));
        }

        public void Connect()
        {
            // Does nothing when the network is unreachable. Otherwise it spawns the connecting
            // popup, whose callback refreshes the Connect button and goes on to PlayGame if login
            // succeeded.
            if(Reachability.IsReachable(true))
            {
                System.PopupMachine.Spawn(ConnectingPopup.Connect( delegate(Result result) {

                    if (this.connectButton != null)
                        connectButton.SetActive(!SocialMediator.LoggedInToFenreNix());

                    if (SocialMediator.LoggedInToFenreNix())
                    {
                        PlayGame();
                    }
                }), false);


                // This fires as soon as the popup is spawned, not when login finishes.
                AnalyticsMediator.FireEvent("Social:ClickedLogin:Title");
            }
        }

        public void PlayGame() 
        {
            Debug.Log("LoginSuccess");
            // Records a login for the primary network user. Players without the intro checkpoint
            // are also logged as active before the comic.
            UserLogAssistant.SaveGLogCharacterLogin(SocialMediator.PrimaryNetwork.UserId);
            if (!TutorialMediator.CheckPointsCleared.Contains("intro"))
            {
                UserLogAssistant.SaveGLogActive(SocialMediator.PrimaryNetwork.UserId);
                System.StateMachine.LoadNewState(new ComicState(delegate { System.StateMachine.LoadNewState(new LandingState(true)); }));
                Debug.Log("LoginSuccess LoadNewState");
                // The early return skips the closing log line on the comic path.
                return;
            }
            else
            {
                System.StateMachine.LoadNewState(new LandingState(true));
            }
            
            Debug.Log("LoginSuccess end");
        }
        
        public void TapOptions()
        {
            System.PopupMachine.Spawn(new Popups.OptionsPopup(true), false);
        }

        public void TapSocialService()
        {
            AnalyticsMediator.FireEvent("General:Buttons:GameService-" + (SocialModule.SocialMediator.GameService.IsLoggedIn?"LoggedIn":"NonLoggedIn"));
            
            // Logged-in users go straight to achievements. Otherwise Init and then Login run in
            // sequence, and achievements open only if both succeed. A failed Init produces no
            // event; a failed Login fires one carrying the error.
            if(SocialModule.SocialMediator.GameService.IsLoggedIn)
            {
                SocialModule.SocialMediator.GameService.ShowAchievements();
                AnalyticsMediator.FireEvent("GameService:OpenAchievements");
            }
            else
            {
                SocialModule.SocialMediator.GameService.Init(delegate(Result gsResult)
                {
                    if (gsResult.Succeeded)
                    {
                        SocialModule.SocialMediator.GameService.Login(delegate(Result gslresult)
                        {
                            if (gslresult.Succeeded)
                            {
                                SocialModule.SocialMediator.GameService.ShowAchievements();
                                AnalyticsMediator.FireSocialLogin("GameService", "Options");
                            }
                            else
                            {
                                AnalyticsMediator.FireEvent("GameService:Login Failed-" + gslresult.error);
                            }
                        });
                    }
                });
            }
        }

    }
}
