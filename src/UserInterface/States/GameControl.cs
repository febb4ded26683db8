/*
 * Controls the gameplay screen's UI: the booster pane, the airdrop animation, the settings button
 * and the booster tutorial tip. Start publishes the instance, resets the booster pane, loads the
 * level whose index the GameState holds, shows the opening strip popup, checks for a tutorial step
 * and fires a level-start event. Other code reaches the screen through the static Instance. The
 * static tip and interactability helpers quietly do nothing until Start has set it.
 * ShowBoosterPane and ShowGamePane switch between the two panes and keep the "Boost" animator
 * bool, _boosterActive and the camera's booster overlay in step.
 */
#region Using Statements
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;
using Purchasing;
using UserInterface.Popups;
using LANTAVAN.Server;
using Mediators.Tutorial;
using LANTAVAN.Localization;
using LANTAVAN.AssetLibrary;
using UserInterface.Overlays;
#endregion

namespace UserInterface.States
{
    /// <summary>
    /// Lives on the UI spawned for the gameplay state.
    /// </summary>
    public class GameControl : UiControl
    {
        [SerializeField]
        private Text _boosterText;

        [SerializeField]
        private Animator _boosterAnim;


        [SerializeField]
        private Animator _airdropAnim;

        [SerializeField]
        private LerpImageColor _settingsColor;

        [SerializeField]
        private Image _settingsImage;

        [SerializeField]
        private GameObject _boosterTutBox;

        [SerializeField]
        private Text _boosterTutText;

        [SerializeField]
        private CanvasGroup _boosterGroup;

        [SerializeField]
        private GameObject _boosterHelpButton;

        /// <summary>
        /// Mirrors the animator's "Boost" bool so callers can ask through IsBoosterActive without
        /// reading the animator.
        /// </summary>
        private bool _boosterActive;

        /// <summary>
        /// This is set in the start, please be careful about not using it too early
        /// </summary>
        public static GameControl Instance { get; private set; }

        #region Events

        /// <summary>
        /// Once the game is over, the options tap is ignored and no pause popup opens.
        /// </summary>
        public void TapOptions()
        {
            if (SessionAssistant.main.IsGameOver)
            {
                return;
            }
            PopupMachine.Spawn(new PausePopup(), false);
        }

        #endregion

        #region Startup

        void Start()
        {
            // Set first, so the tutorial and popup code started below can already reach this
            // screen through Instance.
            Instance = this;

            // The booster pane always starts hidden, with the flag matching the animator.
            _boosterAnim.SetBool("Boost", false);
            _boosterActive = false;
            CheckBoosterHelp();

            // The level index comes from the GameState that spawned this UI, so the level loads
            // only once the screen exists.
            StartGame();

            PopupMachine.Spawn(new WinStripPopup(true, MatchMediator.IsQuestLevel()));
            TutorialMediator.CheckForStep(GamePosition.GameStart);

            FeedHandler.Instance.ClearFeedMessage();
            AnalyticsMediator.FireLevelStart(MatchMediator.CurrentLevelIndex);
        }


        #endregion

        private void StartGame()
        {
            // GetState returns the active state object, whose LevelIndex was fixed by its
            // constructor.
            GameState gameState = GetState<GameState>();
            int levelIndex = gameState.LevelIndex;

            MatchMediator.LoadLevel(levelIndex);
        }

        public void Quit()
        {
            StateMachine.LoadNewState(new LandingState());
        }

        public void OpenDebugPanel()
        {
            GameDebugPopup.SpawnSelf();
        }

        public void UseDebugFinger()
        {
        }

        /// <summary>
        /// The text tag is localized before display. Input is also re-enabled so the player can
        /// choose where to use the booster.
        /// </summary>
        public void ShowBoosterPane(string textTag)
        {
            _boosterAnim.SetBool("Boost", true);
            _boosterActive = true;
            _boosterText.text = LocalizationMediator.Localize(textTag);
            MatchCamera.Instance.SetBoosterOverlay(true);
            MatchMediator.InputStop = false;

        }

        /// <summary>
        /// Unlike ShowBoosterPane, this leaves MatchMediator.InputStop as it is.
        /// </summary>
        public void ShowGamePane()
        {
            _boosterAnim.SetBool("Boost", false);
            _boosterActive = false;
            MatchCamera.Instance.SetBoosterOverlay(false);
        }

        public void StandInAddMoves()
        {
            SessionAssistant.main.AddExtra();
        }

        public void PlayAirdrop(bool fromRight)
        {
            // The animator trigger picks the side the airdrop enters from.
            _airdropAnim.SetTrigger(fromRight ? "Right" : "Left");
        }

        /// <summary>
        /// Hiding both stops the settings image from taking taps and fades its colour through
        /// LerpImageColor.
        /// </summary>
        public void SettingsHide(bool isHide)
        {
            _settingsImage.raycastTarget = !isHide;

            _settingsColor.SetStatus(isHide);
        }

        public bool IsBoosterActive()
        {
            return _boosterActive;
        }

        /// <summary>
        /// A call before Start, or with no gameplay UI, does nothing because Instance is still
        /// null.
        /// </summary>
        public static void ShowBoosterTutTip(string tag)
        {
            if (Instance == null)
            {
                return;
            }

            Instance._boosterTutBox.SetActive(true);
            Instance._boosterTutText.text = LocalizationMediator.Localize(tag);
        }

        public static void HideBoosterTutTip()
        {
            if (Instance == null)
            {
                return;
            }

            Instance._boosterTutBox.SetActive(false);
        }

        /// <summary>
        /// Greys out or blocks every booster button at once through their shared CanvasGroup.
        /// </summary>
        public static void SetBoostersInteractable(bool isInteractable)
        {
            if (Instance == null)
            {
                return;
            }

            Instance._boosterGroup.interactable = isInteractable;
        }

        private void CheckBoosterHelp()
        {
            // The booster help button shows once any one of these four tutorial sections is
            // complete, or when tutorials are skipped; otherwise it is hidden for this level.
            if (TutorialMediator.IsNonLinTuteComplete(GameTutorialID.Moves1_TutSection)
                || TutorialMediator.IsNonLinTuteComplete(GameTutorialID.Moves2_TutSection)
                || TutorialMediator.IsNonLinTuteComplete(GameTutorialID.Jelly2_TutSection)
                || TutorialMediator.IsNonLinTuteComplete(GameTutorialID.Time1_TutSection)
                || TutorialMediator.SkipTutorial
                )
            {
                _boosterHelpButton.SetActive(true);
            }
            else
            {
                _boosterHelpButton.SetActive(false);
            }
        }

        public void OpenBoosterHelp()
        {
            PopupMachine.Spawn(new BoosterHelpPopup());
        }
    }
}
