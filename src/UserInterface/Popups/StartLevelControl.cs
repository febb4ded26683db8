/*
 * Controller for the start-level popup. StartLevelPopup calls SetLevelIndex right after spawning
 * the UI. That call loads the level prefab, classifies the level as Quest, Hard or Normal, and
 * fills in the target score, objective button, booster visibility, illustrated icons and social
 * panel. Start, which Unity runs later, applies that type's styling and broadcasts it through the
 * static OnPanelSet so the appearance setters restyle. Starting the level takes a life or offers a
 * life popup, then loads a GameState for the index.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using UserInterface.States;
using UserInterface.System;

using LANTAVAN.Localization;
using LANTAVAN.AssetLibrary;

using Mediators;

namespace UserInterface.Popups {
    public class StartLevelControl : AnimatedPopupControl {
        [SerializeField] private Text _titleText;

        [SerializeField] private StarControl _starControl;

        [SerializeField] private Text _innerText;
        [SerializeField] private Text _innerTitle;

        [SerializeField] private GameObject _questHeaderFlair;
        [SerializeField] private Image _starBkgImage;
        [SerializeField] private GameObject _hardLevelFlair;
        [SerializeField] private GameObject _questTitleFlair;

        [SerializeField] private GameObject _hardLevelTitleBacking;
        [SerializeField] private GameObject _hardLevelTitle;

        [SerializeField] private GameObject _illustratedCollect;
        [SerializeField] private Image[] _illustratedCollectIcons;

        [SerializeField] private GameObject _boosterTitle;

        [SerializeField] private GameObject[] _targetStarIcons;
        [SerializeField] private GameObject _targetAvatarIcon;
        [SerializeField] private Image _targetAvatarImg;

        private int _levelIndex;
        private LevelPrefab _levelPrefab;
        private LevelType _type;

        [SerializeField] private LevelObjectiveButton _infoButton;
        [SerializeField] private SpawnSocialPanel _socialSpawner;
        [SerializeField] private GameObject _fireworkBooster;
        [SerializeField] private GameObject _matchboxBooster;

        /// <summary>
        /// Target title and score colors, one for hard levels and one for all others, applied in
        /// SetToState.
        /// </summary>
        private readonly Color _targetColourNormal = new Color(0.42f, 0.32f, 0.06f, 1f);
        private readonly Color _targetColourHardLevel = new Color(1f, 0.82f, 0.42f, 1f);

        /// <summary>
        /// Raised by SetToState with the level type; AppearenceSetter subclasses subscribe to it
        /// while enabled. Because it is static, every subscriber hears any instance's broadcast.
        /// </summary>
        public static event Action<LevelType> OnPanelSet;

        public void ButtonStartLevel() {
            // Close is ignored while the panel animates, so the start is too: the panel would stay open over the level.
            if (IsAnimating) return;
            // On failure the panel stays open and a life popup is stacked on it.
            if (!LifeTracker.Instance.AttemptTakeLife()) {
                PopupMachine.Spawn(new GetLifePopup(), true);
                return;
            }

            Close();

            // The new state loads after Close, and ClearAll then removes any popups still open.
            StateMachine.LoadNewState(new GameState(_levelIndex));
            PopupMachine.ClearAll();
        }

        public void SetLevelIndex(int levelIndex) {
            _levelIndex = levelIndex;
            _levelPrefab = MatchMediator.GetLevelPrefab(_levelIndex);

            // Every LEVELS_PER_REGION-th level is a quest. With 0-based indices, if that constant
            // were 10, index 9 gives (9+1)%10 == 0. Quest takes priority over the hard flag.
            bool isQuest = ((_levelIndex + 1) % LANTAVAN.Server.Constants.LEVELS_PER_REGION == 0);

            if (isQuest)
                _type = LevelType.Quest;
            else if (_levelPrefab.profile.isHardLevel)
                _type = LevelType.Hard;
            else
                _type = LevelType.Normal;

            SetTarget();
            _infoButton.Setup(_levelPrefab.profile);

            // SugarDrop and Color levels hide the firework booster. Every other target hides the
            // matchbox, and SugarOnly and TutorialScore hide the firework as well. Each hidden
            // booster also has its static passive flag cleared, so a selection left over from
            // another level does not apply here.
            if (_levelPrefab.profile.target == FieldTarget.SugarDrop || _levelPrefab.profile.target == FieldTarget.Color) {
                PassiveFirework.Active = false;
                _fireworkBooster.SetActive(false);
            } else {
                PassiveMatchbox.Active = false;
                _matchboxBooster.SetActive(false);
                if (_levelPrefab.profile.target == FieldTarget.SugarOnly || _levelPrefab.profile.target == FieldTarget.TutorialScore) {
                    PassiveFirework.Active = false;
                    _fireworkBooster.SetActive(false);
                }
            }

            // Illustrated data is looked up by the 1-based level number. Every icon slot is shown
            // and loaded through data.Icon(i), and SetToState later decides whether the container
            // itself is visible.
            if (_levelPrefab.profile.isHardLevel) {
                IllustratedData data = AchievementManager.GetIllustratedData(_levelIndex + 1);
                if (data == null)
                    _illustratedCollect.SetActive(false);
                else
                    for (int i = 0; i < _illustratedCollectIcons.Length; i++) {
                        _illustratedCollectIcons[i].gameObject.SetActive(true);
                        _illustratedCollectIcons[i].sprite = AssetLibraryAssistant.Load<Sprite>(data.Icon(i));
                    }
            }

            // SpawnPanel may return null, in which case no social panel is set up.
            var panel = _socialSpawner.SpawnPanel();
            if (panel != null) {
                panel.Setup(levelIndex);
            }
        }

        /// <summary>
        /// Shows the locally computed target score and one star icon per star; for example, stars =
        /// 2 shows icons 0 and 1. When the target names a person, the avatar is shown and
        /// FriendMediator is queried. Its callback overwrites the score and sets the avatar: the
        /// bundled userAvatar texture when the person is the signed-in user, otherwise their
        /// fetched profile picture.
        /// </summary>
        private void SetTarget() {
            LevelTarget target = MatchMediator.TargetScore(_levelPrefab.profile, _levelIndex);

            _innerText.text = target.score.ToString();
            for (int i = 0; i < _targetStarIcons.Length; ++i) {
                _targetStarIcons[i].SetActive(target.stars > i);
            }

            if (!string.IsNullOrEmpty(target.person)) {
                _targetAvatarIcon.SetActive(true);
                FriendMediator.GetScoreTarget(_levelIndex, (result, levelTarget) => {
                    // Callbacks may arrive after the panel is destroyed; Unity's overloaded ==
                    // makes this == null true then, and the callback stops.
                    if (!result.Succeeded || this == null || _innerText == null)
                        return;

                    _innerText.text = levelTarget.score.ToString();
                    if (levelTarget.person == SocialModule.SocialMediator.PrimaryNetwork.UserId) {
                        _targetAvatarImg.sprite = Resources.Load<Texture2D>("userAvatar").SpriteFromTexture();
                    } else {
                        FriendMediator.RetrieveProfilePicture(levelTarget.person, (picResult, pic) => {
                            if (!picResult.Succeeded || pic == null || this == null || _targetAvatarImg == null)
                                return;

                            _targetAvatarImg.sprite = pic.SpriteFromTexture();
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Styling waits for Start, so it uses the _type that SetLevelIndex already set.
        /// </summary>
        private void Start() {
            SetToState(_type);
        }

        /// <summary>
        /// Broadcasts first so the subscribed setters restyle, then toggles the quest and hard
        /// flair and recolors the target label and score.
        /// </summary>
        private void SetToState(LevelType type) {
            if (OnPanelSet != null)
                OnPanelSet(type);

            _questHeaderFlair.SetActive(type == LevelType.Quest);
            _hardLevelFlair.SetActive(type == LevelType.Hard);
            _hardLevelTitleBacking.SetActive(type == LevelType.Hard);
            _hardLevelTitle.SetActive(type == LevelType.Hard);
            // Shown for hard levels only when illustrated data exists for the level.
            _illustratedCollect.SetActive(type == LevelType.Hard && AchievementManager.GetIllustratedData(_levelIndex + 1) != null);

            _questTitleFlair.SetActive(type == LevelType.Quest);

            _innerTitle.color = type == LevelType.Hard ? _targetColourHardLevel : _targetColourNormal;
            _innerText.color = type == LevelType.Hard ? _targetColourHardLevel : _targetColourNormal;

            // Quest levels show a fixed title; others format the localized level string with the
            // 1-based number, so index 4 shows level 5.
            _titleText.text = type == LevelType.Quest ? LocalizationMediator.Localize("startLevelChefsQuest") : string.Format(LocalizationMediator.Localize("startLevelLevel"), _levelIndex + 1);
        }

        public override void BeginPostAnimation() {
            base.BeginPostAnimation();

            // Stars for the level's saved progress appear once the post animation begins.
            _starControl.ShowStars(ProgressionMediator.GetLevelStars(_levelIndex));
        }

        public void TapClose() {
            Close();
        }

        /// <summary>
        /// Escape behaves exactly like tapping close.
        /// </summary>
        public override void Escape() {
            TapClose();
        }

        public void ShowLockedBooster() {
            PopupMachine.Spawn(new GenericPopup("startLevelLockedTitle", "startLevelLockedBooster", CloseTrigger.HandleSelf)
            .AddButton("startLevelOkay", ButtonStyle.Confirm, null), true);
        }

        public void OpenBoosterHelp() {
            // The help popup lists only the boosters that SetLevelIndex left active.
            PopupMachine.Spawn(new BoosterHelpPopup(_matchboxBooster.activeSelf, _fireworkBooster.activeSelf), true);
        }

        /// <summary>
        /// Context-menu previews of each style; they also raise OnPanelSet, so the subscribed
        /// setters follow.
        /// </summary>
        [ContextMenu("Set Quest Style On")]
        private void SetQuestStyleOn() {
            SetToState(LevelType.Quest);
        }

        [ContextMenu("Set Default Style On")]
        private void SetDefaultStyleOn() {
            SetToState(LevelType.Normal);
        }

        [ContextMenu("Set Hard Style On")]
        private void SetHardStyleOn() {
            SetToState(LevelType.Hard);
        }
    }
}
