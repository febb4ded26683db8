/*
 * Drives the options popup. On opening it syncs the audio radials and mute toggles, the text
 * labels, the home button and the frame-rate and voice panes, spawns the language flags, and
 * subscribes to language changes. Label texts are refreshed both by that event and every frame in
 * Update, and the subscription is dropped on close or destroy, guarded by _assigned. Login, logout
 * and social buttons spawn connecting or confirmation popups, and their results flow into
 * HandleCallback, which reloads the current UI state on success. The voice option is kept in
 * PlayerPrefs, and high frame rate is switched through FramerateTarget.
 */
using SocialModule;
using System;
using LANTAVAN.AssetLibrary;
using LANTAVAN.Localization;
using LANTAVAN.Server.Core.LocalData;
using LANTAVAN.Utilities;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.States;

namespace UserInterface.Popups
{
    /// <summary>
    /// Options popup.
    /// </summary>
    public class OptionsControl : AnimatedPopupControl
    {
    	#region Attributes

    	public Toggle soundToggle;
    	public Toggle musicToggle;
    	public RadialSlider soundRadial;
    	public RadialSlider musicRadial;
    	public Text userText;
    	public Text versionText;
    	public Text connectButtonText;
    	public GameObject homeButton;
    	public GameObject homeSpacer;
        public LanguageSelectionPanel languagePanel;

        public LerpCanvasGroup fpsTogglePane;
        public GameObject fpsToggleButton;

        public LerpCanvasGroup voiceTogglePane;
        public GameObject voiceToggleButton;

        /// <summary>
        /// _soundInit and _musicInit stay false until InitSound has synced the toggles; _assigned
        /// records whether UpdateTexts is subscribed to LanguageUpdatedEvent.
        /// </summary>
        private bool _soundInit;
    	private bool _musicInit;
        private bool _assigned;

        #endregion

        #region Methods

        /// <summary>
        /// Prepares the options display.
        /// 准备选项界面
        /// </summary>

        public override void BeginPopup()
        {
            // The radials are positioned from the current audio volumes before base.BeginPopup
            // runs.
            soundRadial.SetPositionFromVolume(AudioController.Instance.soundFXVolume);
            musicRadial.SetPositionFromVolume(AudioController.Instance.musicVolume);

            InitSound();
            UpdateTexts();
            LanguageGlobal.LanguageUpdatedEvent += UpdateTexts;
            // Marks the subscription so RemoveEventAssignment knows it has something to undo.
            _assigned = true;

            // On the landing screen the home button shows; elsewhere a spacer takes its place, so
            // exactly one of the two is active.
            if (GetPopup<OptionsPopup>().showLanding)
    		{
    			homeButton.SetActive(true);
    			homeSpacer.SetActive(false);
    		}
    		else
    		{
    			homeButton.SetActive(false);
    			homeSpacer.SetActive(true);
    		}

            InitHighFpsButton();

            InitVoiceButton();

            // Spawns the flag buttons and the selector that marks the current language.
            languagePanel.SpawnButtons();

    		base.BeginPopup();
    	}

        public override void ClosePostAnimation()
        {
            base.ClosePostAnimation();

            // The handler is removed once the close animation finishes; OnDestroy also removes it,
            // so it is dropped whichever happens first.
            RemoveEventAssignment();
        }

        private void OnDestroy()
        {
            RemoveEventAssignment();
        }

        private void RemoveEventAssignment()
        {
            // _assigned makes this idempotent: after ClosePostAnimation unsubscribes, the later
            // OnDestroy call returns here instead of removing the handler a second time.
            if (!_assigned)
            {
                return;
            }

            LanguageGlobal.LanguageUpdatedEvent -= UpdateTexts;
            _assigned = false;
        }

        private void Update()
        {
            // Refreshes the labels every frame, so the user name and connect label follow login
            // changes even when no language event fires.
            UpdateTexts();
        }

        private void UpdateTexts()
        {
            SetUserText();
            SetConnectButton();
        }

        private void SetUserText()
        {
            // The version text is the localized label, a space, then the compact build version
            // with its mode appended directly after it.
            versionText.text = LocalizationMediator.Localize("optionsVersion") + " " + BuildVersion.Version.compact + BuildVersion.Version.GetMode();


            // 显示GHome昵称
            string ralsavoTicket = ChefSDK.GetInstance().getTicket();

            // A ticket other than string.Empty shows the SDK user name; otherwise the localized
            // offline label is shown.
            if (string.Empty != ralsavoTicket)
            {
                userText.text = ChefSDK.GetInstance().getUserName();

            }
            else
            {
                userText.text = LocalizationMediator.Localize("offline");
            }

        }

        private void SetConnectButton()
        {
            // The label reads as cancel while logged in to FenreNix and as connect otherwise.
            connectButtonText.text = SocialMediator.LoggedInToFenreNix() ? LocalizationMediator.Localize("optionsCancle") : LocalizationMediator.Localize("optionsConnect");
        }

        private void HandleCallback(Result result)
        {
            // The label is refreshed first so it reflects the outcome even when the attempt failed
            // and the method returns early.
            SetConnectButton();

            if (!result.Succeeded)
            {
                return;
            }

            // On success the current state is reloaded so screens rebuild with the new login.
            // Landing and restaurant reload themselves, while a running game has any active pause
            // popup destroyed and is replaced by the landing state.
            if (UserInterface.System.StateMachine.State is LandingState)
            {
                UserInterface.System.StateMachine.LoadNewState(new LandingState());
            }

            if (UserInterface.System.StateMachine.State is RestaurantState)
            {
                UserInterface.System.StateMachine.LoadNewState(new RestaurantState());
            }

            if (UserInterface.System.StateMachine.State is UserInterface.States.GameState)
            {
                PausePopup popup = UserInterface.System.PopupMachine.GetActiveOfType<PausePopup>();
                if (popup != null)
                {
                    popup.Destroy();	
                }

                UserInterface.System.StateMachine.LoadNewState(new LandingState());
            }

            // Reached only after a successful result, so a failure leaves the options popup open.
            Close();
        }

        /// <summary>
        /// Preserve toggle validity.
        /// </summary>
        private void InitSound()
        {
            // A toggle that is on means muted, so each toggle mirrors the muted flag rather than
            // the enabled one.
            soundToggle.isOn = AudioController.Instance.soundMuted;
            musicToggle.isOn = AudioController.Instance.musicMuted;

            // The flags are raised only after both assignments. Until then ToggleSound and
            // ToggleMusic do nothing, so a call made while the toggles are being set cannot flip
            // the mute state.
            _soundInit = true;
            _musicInit = true;
        }

        public void ToggleSound()
        {
            if (_soundInit)
            {
                AudioController.Instance.MuteSoundToggle();
            }
        }

        public void ToggleMusic()
        {
            if (_musicInit)
            {
                AudioController.Instance.MuteMusicToggle();
            }
        }

        /// <summary>
        /// Link to Connect Popup.
        /// </summary>
        public void TapConnect()
        {
            // The connect button goes through the FenreNix path, not TapFacebook.
            TapFenreNix();
        }

    	public void TapFacebook()
    	{
    		// Logged-in players get a disconnect popup. Otherwise a connect popup spawns only when
    		// the network is reachable, while the login-click analytics event fires either way.
    		if (SocialMediator.LoggedInToFenreNix())
    		{
    			UserInterface.System.Popup popup = ConnectingPopup.Disconnect((result) =>
    			{
    				HandleCallback(result);
                });

    			UserInterface.System.PopupMachine.Spawn(popup);
    		}
    		else
    		{
    			if (Reachability.IsReachable(true))
    			{
    				UserInterface.System.Popup popup = ConnectingPopup.Connect((result) =>
    				{
    					HandleCallback(result);
    				});

    				UserInterface.System.PopupMachine.Spawn(popup);
    			}

    			AnalyticsMediator.FireEvent("Social:ClickedLogin:Options");
    		}
    	}

    	public void TapFenreNix()
    	{
    		// Nothing happens when the network is unreachable. Otherwise logged-in players get the
    		// logout confirmation and everyone else gets the connect popup.
    		if (Reachability.IsReachable(true))
    		{
    			if (SocialMediator.LoggedInToFenreNix())
    			{
    				Logout();
    			}
    			else
    			{
    				Login();
    			}
    		}
    	}

    	public void TapSocialService()
    	{
    		// If already logged in, achievements open at once. Otherwise Init, then Login, then
    		// achievements run, each inside the previous step's callback; a failed Init ends
    		// silently, and a failed Login reports its error to analytics.
    		if (SocialMediator.GameService.IsLoggedIn)
    		{
    			// Open GameService UI
    			SocialMediator.GameService.ShowAchievements();

    			AnalyticsMediator.FireEvent("GameService:OpenAchievements");
    		}
    		else
    		{
    			// Connect via GameService & Open its UI
    			SocialMediator.GameService.Init((gsResult) =>
    			{
    				if (gsResult.Succeeded)
    				{
    					SocialMediator.GameService.Login((gslresult) =>
    					{
    						if (gslresult.Succeeded)
    						{
    							SocialMediator.GameService.ShowAchievements();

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

    	public void TapTermsOfService()
    	{
            Application.OpenURL("http://act.portal.example/Admin/View/QuestionSubmit.aspx");
        }

        public void TapSupport()
        {
           // Shows a short-delay tip popup rather than opening a support page.
           GenericPopup popup = new GenericPopup("userInfoTip", "暂未开启，敬请期待！", CloseTrigger.ShortDelay);
            UserInterface.System.PopupMachine.Spawn(popup);
        }

        public void TapPrivacy()
    	{
            Application.OpenURL("http://accounts.example/public/service_agreements.html");
        }

        public void TapUserInfo()
        {
            UserInfoPopup popup = new UserInfoPopup();
            UserInterface.System.PopupMachine.Spawn(popup);
        }

        public void TapCredits()
    	{
    		CreditsPopup popup = new CreditsPopup();
    		UserInterface.System.PopupMachine.Spawn(popup);
    	}

        public void TapPromoCode()
        {
            PromoCodePopup popup = new PromoCodePopup();
            UserInterface.System.PopupMachine.Spawn(popup);
        }

    	public void TapRestorePurchases()
    	{
    	}

        public void TapRateUs()
    	{
    	}


    	public void GoHome()
    	{
    		// The feed handler is unfrozen before the title state loads, and the popup closes
    		// last.
    		FeedHandler.Instance.SetFreezeOnCurrent(false);

    		UserInterface.System.StateMachine.LoadNewState(new TitleState());

    		Close();
    	}

    	public void Login()
    	{
    		// The connect popup spawns only when the network is reachable; the analytics event
    		// below fires either way.
    		if (Reachability.IsReachable(true))
    		{
    			UserInterface.System.Popup popup = ConnectingPopup.Connect((result) =>
    			{
    				HandleCallback(result);
    			});

    			UserInterface.System.PopupMachine.Spawn(popup);
    		}

    		AnalyticsMediator.FireEvent("Social:ClickedLogin:Options");
    	}

    	public void Logout()
        {
             // In this confirmation popup, the reject-styled yes button runs QuitCallBack and the
             // confirm-styled no button has no callback.
             GenericPopup popup = new GenericPopup("quitConfTitle", "quitConfBody", CloseTrigger.HandleSelf);
            popup.AddButton("quitConfYes", ButtonStyle.Reject, QuitCallBack);
            popup.AddButton("quitConfNo", ButtonStyle.Confirm, null);
            UserInterface.System.PopupMachine.Spawn(popup);


        }

        void QuitCallBack () 
        {
            // Logs out of the FenreNix network and then quits the application.
            SocialMediator.FenreNixNetwork.Logout();
            Application.Quit();
 
        }

        private void InitHighFpsButton()
        {
            // The FPS button is hidden when high frame rate is unavailable, and the pane is synced
            // only when the button is shown.
            bool highFpsAvailable = FramerateTarget.GetHighFpsAvailable();
            fpsToggleButton.SetActive(highFpsAvailable);
            if (highFpsAvailable)
            {
                fpsTogglePane.SetVisibleInstant(FramerateTarget.GetIsHighFps());
            }
        }

        private void InitVoiceButton()
        {
            bool voice;
            // PlayerPrefs.GetInt returns 0 for a missing key, so voice is on by default: a stored
            // 0 means on and 1 means off.
            int voice1 = PlayerPrefs.GetInt("voiceToggleOption");
            if (voice1 == 0)
            {
                voice = true;
            }
            else
            {
                voice = false;
            }
            voiceTogglePane.SetVisibleInstant(voice);
        }

    	public void ToggleHighFps()
    	{
            // Turning off applies at once. Turning on needs confirmation, and the pane and frame
            // rate change only in the confirm button's callback, so cancelling leaves both off.
            bool turnOn = !FramerateTarget.GetIsHighFps();
            if (!turnOn)
            {
    			fpsTogglePane.SetVisible(false);
                FramerateTarget.SetIsHighFps(false);
                return;
            }

    		GenericPopup prompt =
            	new GenericPopup("optionHighFps", "optionHighFpsDesc", CloseTrigger.HandleSelf);
    	    prompt.AddButton("optionHighFpsCancel", ButtonStyle.Reject, null);
            prompt.AddButton("optionHighFpsConfirm", ButtonStyle.Confirm, () => {
        		fpsTogglePane.SetVisible(true);
                FramerateTarget.SetIsHighFps(true);
        	});
    		UserInterface.System.PopupMachine.Spawn(prompt);
    	}

        public void ToggleVoiceOption()
        {
            // Here voice ends up false when the stored value is 0, that is, while voice is
            // currently on. Example: a stored 0 hides the pane, stores 1 and disables voice; a
            // stored 1 shows the pane, stores 0 and enables voice.
            bool voice = true;
            if (PlayerPrefs.GetInt("voiceToggleOption") == 0)
            {
                voice = false;
            }

            if (!voice)
            {
                voiceTogglePane.SetVisible(false);
                PlayerPrefs.SetInt("voiceToggleOption", 1);
                MatchTurns.SetVoiceOption(false);
                return;
            }

            voiceTogglePane.SetVisible(true);
            PlayerPrefs.SetInt("voiceToggleOption", 0);
            MatchTurns.SetVoiceOption(true);
        }

        #endregion
    }
}
