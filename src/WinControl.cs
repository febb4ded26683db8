/*
 * Runs the level-win popup. BeginPopup reads the WinPopup data, works out the coin reward from
 * stars and level, styles the panel by level type and starts Award. Award counts up score, reward,
 * patron bonus and total, credits the total, and then shows and credits any celebrity bonus.
 * SafeClose defers any close until Award has finished, speeding up the counting meanwhile. Static
 * events let other code react to a win and to the chosen panel style.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using LANTAVAN.AssetLibrary;
using LANTAVAN.Localization;
using UserInterface.Overlays;
using UserInterface.System;
using Mediators.Chests;

public class WinControl : AnimatedPopupControl
{
    [SerializeField] private StarControl _starControl = null;

    [SerializeField] private Text _scoreText = null;
    [SerializeField] private Text _rewardText = null;
    [SerializeField] private Text _patronBonusText = null;
    [SerializeField] private Text _totalText = null;

    /// <summary>
    /// Each counter row has a Pulse trigger, which is fired as its count starts.
    /// </summary>
    [SerializeField] private Animator _scoreAnim = null;
    [SerializeField] private Animator _rewardAnim = null;
    [SerializeField] private Animator _patronBonusAnim = null;
    [SerializeField] private Animator _totalAnim = null;

    [SerializeField] private Text _restaurantLevelText = null;
    [SerializeField] private GameObject _patronGroup = null;

    [SerializeField] private RectTransform _coinParticlePoint = null;
    
    [SerializeField] private Button _retryButton = null;
    [SerializeField] private Button _continueButton = null;

    /// <summary>
    /// Style objects that SetToState switches on or off for quest and hard levels.
    /// </summary>
    [SerializeField] private GameObject _questFlair;
    [SerializeField] private GameObject _hardLevelFlair;
    [SerializeField] private GameObject _hardLevelTitleBacking;
    /// <summary>
    /// Texts whose colour SetToState sets from the level type.
    /// </summary>
    [SerializeField] private Text[] _dynamicColouredTxt;
    [SerializeField] private GameObject _questTitleFlair;


    [SerializeField] private SpawnSocialPanel _socialSpawner = null;

    /// <summary>
    /// Celebrity bonus UI, used when a celebrity is visiting; its bonus is credited separately,
    /// after the total.
    /// </summary>
    [SerializeField] private GameObject _celebHead = null;
    [SerializeField] private Image[] _celebHeadImages = null;
    [SerializeField] private Animator _celebBonusAnimator = null;
    [SerializeField] private GameObject _celebBonusPane = null;
    [SerializeField] private Text _celebBonusPercentage = null;
    [SerializeField] private Text _celebBonusAmount = null;
    [SerializeField] private Transform _celebBonusSourceLocation = null;

    /// <summary>
    /// Coin amounts set in BeginPopup and shown and credited by Award; _total does not include
    /// _celebrity.
    /// </summary>
    private int _score;
    private int _reward;
    private int _restaurant;
    private int _celebrity = 0;
    private int _total = 0;

    private LevelType _type;

    /// <summary>
    /// SetToState uses the light colour for hard levels and the dark one for all others.
    /// </summary>
    private readonly Color _txtColourNormal = new Color(107f / 255, 81f / 255, 16f / 255, 1);
    private readonly Color _txtColourHardLevel = new Color(255f / 255, 209f / 255, 107f / 255, 1);

    /// <summary>
    /// Set when the tutorial is at its win-popup step; the retry and next buttons then stay
    /// disabled until Award ends.
    /// </summary>
    private bool _lockButtonsForTute = false;
    /// <summary>
    /// Pitch of the coin tick. It rises by 0.005 per tick and is not reset between counters, so
    /// each row sounds higher than the last.
    /// </summary>
    private float _coinPitch = 1;

    /// <summary>
    /// _forceAccelerate makes counters jump to their end value and skips the coin particle source.
    /// _forceClose and _onClose hold a close request until Award sets _endAnimFinished.
    /// </summary>
    private bool _forceAccelerate = false;
    private bool _forceClose = false;
    private bool _endAnimFinished = false;
    private Action _onClose = null;


    [SerializeField]
    private GameObject _adOfferPanel;

    // Money making here
    private static int _consecutiveOffers = 0;
    private static int _winsSinceLastOffer = 0;

    public delegate void WinAction();
    /// <summary>
    /// Raised at the end of BeginPopup, but only when WinPopup data was found.
    /// </summary>
    public static event WinAction OnWin;

    /// <summary>
    /// Raised each time SetToState applies a style, before the style objects are toggled.
    /// </summary>
    public static event Action<LevelType> OnPanelSet;    


    public override void BeginPopup()
    {
        base.BeginPopup();

        _lockButtonsForTute = Mediators.Tutorial.TutorialMediator.CheckForStep(Mediators.Tutorial.GamePosition.WinPopup);

        WinPopup popup = GetPopup<WinPopup>();
        if (popup == null)
        {
            return;
        }

        int stars = popup.StarAmount;
        int prevStars = popup.PreviousStarAmount;

        // A previous star count of zero marks a first clear; only then do the full reward and the
        // patron frame apply.
        bool isNotImprovedLevel = prevStars == 0;

        // Replays pay a quarter per newly gained star, with a floor of 0.1. A first clear gives 1,
        // going from 1 to 3 stars gives 0.5, and no gain or a drop gives 0.1.
        float starRatio = isNotImprovedLevel ? 1f : ((stars - prevStars) * 0.25f);

        if (stars - prevStars == 0 || starRatio < 0.1f)
        {
            starRatio = 0.1f;
        }
        if (stars == 3)
        {
            FeedHandler.Instance.UpdateTootPriorityInformation(false, true);
        }
        FeedHandler.Instance.IteratePuzzlesPlayed();
        _score = popup.ScoreAmount;

        int lvlIndex = MatchMediator.CurrentLevelIndex;
        // For example, a prize of 200 at a ratio of 0.5 rounds to 100 coins.
        _reward = Mathf.RoundToInt(PrizeAlgorithm.Evaluate(lvlIndex, stars) * starRatio);
        if (!PatronQueue.ShouldHidePatronFrame() && isNotImprovedLevel)
        {
            _restaurant = PatronQueue.RewardBonus;
        }
        _restaurant = 0;
        // The patron bonus row starts hidden.
        _patronBonusAnim.gameObject.SetActive(false);

        if (CelebrityHandler.VisitingCelebrity != null)
        {
            CelebrityHandler.IterateCelebritySeenCount();
            SetCelebImages();
            _celebHead.SetActive(true);

            // This code is for the bonus only, not gameplay
            float celebBonusPercentage = CelebrityHandler.VisitingCelebrity.chosenCelebrity.reward;
            int baseScore = (_reward + _restaurant);
            // The bonus is the rounded boosted amount minus the base. A base of 100 with a reward
            // of 0.25 gives 125 - 100 = 25.
            _celebrity = Mathf.RoundToInt(baseScore * (1 + celebBonusPercentage)) - baseScore;
        }
        _total = _reward + _restaurant;

        // Analytics receives _total, which leaves out the celebrity bonus.
        AnalyticsMediator.FireReceivcedCurrency(Purchasing.Currency.Standard.ToString(), _total, string.Empty, "LevelReward");

        // The patron group stays visible only on a first clear when the patron frame is not
        // hidden, and it then shows the patron level.
        if (PatronQueue.ShouldHidePatronFrame() || !isNotImprovedLevel)
        {
            _patronGroup.SetActive(false);
        }
        else
        {
            _restaurantLevelText.text = string.Format(LocalizationMediator.Localize("startLevelLevel"), PatronQueue.Level);
        }

        SetAppearance();

        // Counting starts now, while the popup is still animating in.
        StartCoroutine(Award());

        if (ShouldShowAdOffer(MatchMediator.CurrentProfile.isHardLevel || MatchMediator.IsQuestLevel(), stars, lvlIndex))
        {            
            _adOfferPanel.SetActive(true);

            // Analytics
            AnalyticsMediator.FireEvent("Ads:Shown");
        }

        CurrencyBar.Instance.Show(true);

        SocialPanel socialPanel = _socialSpawner.SpawnPanel();

        if (socialPanel != null)
        {
            socialPanel.Setup(lvlIndex);
        }
        
        // Award turns both buttons back on when it ends.
        if (_lockButtonsForTute)
        {
            _retryButton.interactable = false;
            _continueButton.interactable = false;
        }

        if (OnWin != null)
        {
            OnWin();
        }
    }

    private bool ShouldShowAdOffer(bool forceShow, int stars, int level)
    {
        return false;
    }

    // Called by the ads offer panel's button
    public void ShowAd()
    {
        // Removes the offer panel, moves the social panel and speeds up any counting still
        // running.
        _adOfferPanel.SetActive(false);
        _socialSpawner.Reposition();
        _forceAccelerate = true;

        AsyncOverlay.Show(true);

        AnalyticsMediator.FireEvent("Ads:Clicked");
    }

    public override void BeginPostAnimation()
    {
        base.BeginPostAnimation();

        // Stars are shown once the intro animation has finished; without popup data, no stars are
        // shown.
        WinPopup popup = GetPopup<WinPopup>();
        if (popup == null)
        {
            return;
        }

        int stars = popup.StarAmount;

        _starControl.ShowStars(stars);
    }

    /// <summary>
    /// Closing goes through here so that coins are credited before the panel closes. If Award is
    /// still running, counting is sped up, and the close and its callback run when Award ends.
    /// </summary>
    private void SafeClose(Action onClose)
    {
        UserInterface.Global.StandardCurrencyDisplay.WrapUpIfUnfinished();
        if (_endAnimFinished)
        {
            if (onClose != null)
            {
                onClose();
            }
            Close();
        }
        else
        {
            _forceAccelerate = true;
            _forceClose = true;
            _onClose = onClose;
        }
    }

    private IEnumerator Award()
    {
        // Rows count up in order, with short gaps: score (no coin sound, localized format),
        // reward, patron bonus when above zero, then total.
        yield return new WaitForSeconds(0.8f);
        yield return StartCoroutine(SetValue(_scoreText, _scoreAnim, _score, 0.4f, LocalizationMediator.Localize("winScore"), false));
        yield return new WaitForSeconds(0.05f);
        yield return StartCoroutine(SetValue(_rewardText, _rewardAnim, _reward, 0.5f));
        yield return new WaitForSeconds(0.05f);

        if (_restaurant > 0)
        {
            yield return StartCoroutine(SetValue(_patronBonusText, _patronBonusAnim, _restaurant, 0.5f));
            yield return new WaitForSeconds(0.05f);
        }
        
        yield return StartCoroutine(SetValue(_totalText, _totalAnim, _total, 0.5f));
        yield return new WaitForSeconds(0.05f);

        // Total reward and not the celeb bonus
        if (!_forceAccelerate)
        {
            // Coin particles fly from the panel only on the normal path; when counting was sped
            // up, the credit happens without setting that source.
            UserInterface.Global.StandardCurrencyDisplay.SetParticleSource(_coinParticlePoint.position);
        }
        // The total is credited once, here, whether or not the counting was sped up.
        Purchasing.Bank.CreditCurrency(Purchasing.Currency.Standard, _total);

        // The celebrity bonus follows after a pause and is credited inside CelebrityReward.
        if (_celebrity > 0)
        {
            yield return new WaitForSeconds(0.85f);
            yield return StartCoroutine(CelebrityReward());
            yield return new WaitForSeconds(0.05f);
        }
        
        Debug.Log("Credited: " + _total);

        // The buttons open, and any close requested in the meantime is carried out with its saved
        // callback.
        _endAnimFinished = true;
        _retryButton.interactable = true;
        _continueButton.interactable = true;

        if (_forceClose)
        {
            SafeClose(_onClose);
        }
    }

    /// <summary>
    /// Counts the text from 0 to toValue over duration seconds of Time.time. The integer cast
    /// truncates, so the last line writes the exact value. With _forceAccelerate set, the loop runs
    /// once and ends without yielding.
    /// </summary>
    private IEnumerator SetValue(Text value, Animator groupAnim, int toValue, float duration, string formatString = "{0}", bool coinSound = true)
    {
        groupAnim.SetTrigger("Pulse");
        if (!_forceAccelerate)
        {
            yield return new WaitForSeconds(0.05f);
        }

        float startTime = Time.time;
        float t = 0;

        float coinDuration = 0.06f;
        float lastCoin = 0;
        while (t < 1)
        {
            t = (Time.time - startTime) / duration;
            int amount = (int)Mathf.Lerp(0, toValue, t);
            value.text = string.Format(formatString, amount);

            if (coinSound)
            {
                // A coin tick plays at most every 0.06 s. A 0.5 s count gives about eight ticks
                // and raises the pitch by about 0.04.
                if (Time.time > lastCoin + coinDuration)
                {
                    lastCoin = Time.time;
                    AudioController.Instance.PlaySound("Coins", _coinPitch, false, 0.1f, 0.0f, 1f, false, false, 0.2f);

                    _coinPitch += 0.005f;
                }
            }

            if (!_forceAccelerate)
            {
                yield return null;
            }
            else
            {
                t = 1;
            }
        }
        value.text = string.Format(formatString, toValue);
    }

    private IEnumerator CelebrityReward()
    {
        // Does nothing when no celebrity is visiting.
        if (CelebrityHandler.VisitingCelebrity != null)
        {
            float celebBonusPercentage = CelebrityHandler.VisitingCelebrity.chosenCelebrity.reward;

            // At least one coin is shown and credited.
            if (_celebrity <= 0)
            {
                _celebrity = 1;
            }
            _celebBonusPane.SetActive(true);
            AudioController.Instance.PlaySound("panelWooshOn", 1f, false, 0.1f, 0.0f, 1f, false, false, 0.2f);
            _celebBonusAnimator.SetBool("Show", true);
            _celebBonusAmount.text = "0";
            _celebBonusPercentage.text = string.Format("+{0}%", Mathf.RoundToInt(celebBonusPercentage * 100));
            yield return new WaitForSeconds(0.3f);
            float tickerTarget = 1f;
            float ticker = 0f;

            float lastCoin = -1f;
            float pitch = 1;

            // Counts the pane from 0 to _celebrity over one second of frame time; unlike SetValue,
            // this count is not shortened by _forceAccelerate.
            while (ticker < tickerTarget)
            {
                ticker += Time.deltaTime;

                int bonusLerp = Mathf.RoundToInt(Mathf.Lerp(0, _celebrity, ticker / tickerTarget));
                _celebBonusAmount.text = bonusLerp.ToString();

                if (ticker > lastCoin + 0.06f)
                {
                    lastCoin = ticker;
                    AudioController.Instance.PlaySound("Coins", pitch, false, 0.1f, 0.0f, 1f, false, false, 0.2f);

                    // Pitch here starts from a local value of 1 and rises by 0.008 per tick.
                    pitch += 0.008f;
                }

                yield return null;
            }
            yield return new WaitForSeconds(0.1f);

            if (!_forceAccelerate)
            {
                UserInterface.Global.StandardCurrencyDisplay.SetParticleSource(_celebBonusSourceLocation.position);
            }
            // The bonus is credited after the count; the pane then slides out and is turned off.
            Purchasing.Bank.CreditCurrency(Purchasing.Currency.Standard, _celebrity);
            _celebBonusAmount.text = _celebrity.ToString();
            yield return new WaitForSeconds(0.9f);
            
            _celebBonusAnimator.SetBool("Show", false);
            AudioController.Instance.PlaySound("panelWooshOff", 1f, false, 0.1f, 0.0f, 1f, false, false, 0.2f);
            yield return new WaitForSeconds(0.3f);
            _celebBonusPane.SetActive(false);
            
        }
    }

    public void TapRetry()
    {
        // Retrying costs a life. Without one, the get-life popup opens and this panel stays.
        if (!LifeTracker.Instance.AttemptTakeLife())
        {
            PopupMachine.Spawn(new GetLifePopup(), true);
            return;
        }

        CurrencyBar.Instance.Hide(true);
        // The level reloads only after Award has credited the coins; if loading by index fails,
        // the current level resource is loaded instead.
        SafeClose(() =>
        {
            AudioController.Instance.CancelConditionalMusicSwitch();
            SoundPackageLoader.Instance.ReloadFieldMusic();

            if (!MatchMediator.LoadLevel(MatchMediator.CurrentLevelIndex))
            {
                string resource = MatchMediator.CurrentLevelResource;
                MatchMediator.LoadLevelResource(resource);
            }
        });
    }

    public void TapNext()
    {
        // This is resetting the music around all of the win panels.
        // Previously this was in the success state exit...            
        AudioController.Instance.CancelConditionalMusicSwitch();

        // After the coins are credited, the landing state loads for the current level index.
        SafeClose(() =>
        {
            StateMachine.LoadNewState(new UserInterface.States.LandingState(MatchMediator.CurrentLevelIndex));
        });
    }

    
    [SerializeField]
    private GameObject _shareButton;
    [SerializeField]
    private GameObject _ShareHolder;

    public void TapShare()
    {
        // Swaps the share button for the panel of platform buttons.
        _shareButton.SetActive(false);

        _ShareHolder.SetActive(true);
    }

    /// <summary>
    /// QQ空间分享
    /// </summary>
    public void TabQzoneShare()
    {
        ShareShow(cn.sharesdk.unity3d.PlatformType.QZone);
    }

    /// <summary>
    /// QQ分享
    /// </summary>
    public void TabQQShare()
    {
        ShareShow(cn.sharesdk.unity3d.PlatformType.QQ);
    }

    /// <summary>
    /// 微信分享
    /// </summary>
    public void TabWeChatShare()
    {
        ShareShow(cn.sharesdk.unity3d.PlatformType.WeChat);
    }

    /// <summary>
    /// 微信朋友圈分享
    /// </summary>
    public void TabWeChatMomentsShare()
    {
        ShareShow(cn.sharesdk.unity3d.PlatformType.WeChatMoments);
    }

    /// <summary>
    /// Every platform shares the same fixed image, sent as image content.
    /// </summary>
    private void ShareShow(cn.sharesdk.unity3d.PlatformType platform)
    {
        cn.sharesdk.unity3d.ShareContent content = new cn.sharesdk.unity3d.ShareContent();
        content.SetImageUrl("http://support.game.example/ShareImg.jpg");
        content.SetShareType((int)cn.sharesdk.unity3d.ContentType.Image);
        cn.sharesdk.unity3d.ShareSDK.Instance.ShareContent(platform, content);
    }

    public override void Escape()
    {
        // Escape acts as Next only while the continue button is enabled, so it does nothing during
        // the tutorial lock.
        if (!_continueButton.interactable)
        {
            return;
        }
        TapNext();
    }

    private void SetAppearance()
    {
        // Quest is checked before hard, so a quest level that is also hard gets the quest style.
        if (MatchMediator.IsQuestLevel())
        {
            SetToState(LevelType.Quest);
        }
        else if(MatchMediator.CurrentProfile.isHardLevel)
        {
            SetToState(LevelType.Hard);
        }
        else
        {
            SetToState(LevelType.Normal);
        }        
    }

    private void SetToState(LevelType type)
    {
        if (OnPanelSet != null)
        {
            OnPanelSet(type);
        }

        this._questFlair.SetActive(type == LevelType.Quest);
        // The hard flair stays off while a celebrity visits, though the hard title backing still
        // shows; the share button appears only on hard levels.
        this._hardLevelFlair.SetActive(type == LevelType.Hard && CelebrityHandler.VisitingCelebrity == null);
        this._hardLevelTitleBacking.SetActive(type == LevelType.Hard);
        this._questTitleFlair.SetActive(type == LevelType.Quest);
        this._shareButton.SetActive(type == LevelType.Hard);
        
        for (int i = 0; i < _dynamicColouredTxt.Length; i++)
        {
            _dynamicColouredTxt[i].color = (type == LevelType.Hard) ? this._txtColourHardLevel : this._txtColourNormal;
        }

        
    }

    private void SetCelebImages()
    {
        // Every head image gets the same sprite, loaded by the visiting celebrity's id.
        for (int i = 0; i < _celebHeadImages.Length; i++)
        {
            Celebrity choseCelebrity = CelebrityHandler.VisitingCelebrity.chosenCelebrity;
            _celebHeadImages[i].sprite = AssetLibraryAssistant.Load<Sprite>("Patron_Celebrity_Icon_" + choseCelebrity.id);
        }
    }

    /// <summary>
    /// Editor context menu entries for previewing each style.
    /// </summary>
    [ContextMenu("Set Quest Style On")]
    private void SetQuestStyleOn()
    {
        SetToState(LevelType.Quest);
    }

    [ContextMenu("Set Default Style On")]
    private void SetDefaultStyleOn()
    {
        SetToState(LevelType.Normal);
    }

    [ContextMenu("Set Hard Style On")]
    private void SetHardStyleOn()
    {
        SetToState(LevelType.Hard);
    }
}
