/*
 * Fills one chapter panel of the landing map with artwork, localized titles, one level button per
 * level of the region, and a stamp showing the stars earned across the region. Setup is the entry
 * point. It does nothing when asked for the region it already shows. Otherwise it builds or reuses
 * the buttons and computes the star count. It then plays a full stamp animation, an animation from
 * the previously shown count, or shows a static stamp. A static list shared by all panels
 * remembers the last count shown for each region, so replays only happen when that count grows.
 */
using LANTAVAN.AssetLibrary;
using LANTAVAN.Server;
using UnityEngine;
using UnityEngine.UI;
using LANTAVAN.Localization;
using System.Collections;
using Mediators.Tutorial;
using UserInterface.States;
using UserInterface.System;

public class LandingPanel : MonoBehaviour
{
    [SerializeField] private GameObject _levelButtonBase;

    [SerializeField] private Image _postcard;
    [SerializeField] private Image _gridCard;

    /// <summary>
    /// Filled by CreateButtons: index 0 is the base button and the rest are clones; the index is
    /// the level's offset within the region.
    /// </summary>
    private LevelButton[] _levelButtons;

    [SerializeField] private Text _location;
    [SerializeField] private Text _chapter;

    [SerializeField] private Image _stamp;

    /// <summary>
    /// SetStampState indexes _stars and _starParticles together, so _starParticles must be at least
    /// as long as _stars.
    /// </summary>
    [SerializeField] private Image[] _stars;
    [SerializeField] private ParticleSystem[] _starParticles;

    /// <summary>
    /// Delays in seconds used by the stamp coroutines: before the stamper appears, before the stars
    /// land, before the fly-off, before the first star sound, and between star sounds.
    /// </summary>
    [SerializeField] private float _stampInitialWait = 1f;
    [SerializeField] private float _stampFallWait = 0.5f;
    [SerializeField] private float _stampFlyOffWait = 3.08f;
    [SerializeField] private float _stampStarSoundInitialWait = 0.75f;
    [SerializeField] private float _stampStarSoundWait = 0.15f;

    [SerializeField] private GameObject _stamper;
    [SerializeField] private Animator _flatStamp;
    [SerializeField] private ParticleSystem _stampBurst;

    [SerializeField]
    private LandingPlane _plane;

    [SerializeField] private GameObject _initialFlyIn;

    [SerializeField]
    private GameObject _moreComingPrefab;

    private GameObject _moreComingSpawn;

    [SerializeField]
    private RectTransform _moreComingParent;

    /// <summary>
    /// Starts at -1 so the first Setup call for any valid region is never skipped.
    /// </summary>
    private int _regionId = -1;
    /// <summary>
    /// Result of GetPanelStars: -1 when saved stars don't yet cover this whole region, otherwise
    /// the count of stamp stars.
    /// </summary>
    private int _panelStars = 0;

    /// <summary>
    /// Static, so it outlives panel instances; holds, per region index, the star count shown last
    /// time, or -1 if none was recorded.
    /// </summary>
    private static System.Collections.Generic.List<int> _lastPanelStars = new System.Collections.Generic.List<int>();

    public void Setup(int regionId)
    {
        // Repeating the same region returns at once, so no animation replays and the stored last
        // count is not touched.
        if (_regionId == regionId) return;

        _postcard.sprite = AssetLibraryAssistant.Load<Sprite>(ChapterMediator.GetPostCardString(regionId));
        _gridCard.sprite = AssetLibraryAssistant.Load<Sprite>(ChapterMediator.GetGridCard(regionId));
        // A missing region-specific grid card falls back to the region's default card.
        if (_gridCard.sprite == null)
        {
            _gridCard.sprite = AssetLibraryAssistant.Load<Sprite>(ChapterMediator.GetGridCardDefault(regionId));
        }
        _stamp.sprite = AssetLibraryAssistant.Load<Sprite>(ChapterMediator.GetChapterStamp(regionId));
        _location.text = LocalizationMediator.Localize(ChapterMediator.GetChapterName(regionId));
        // Chapter numbers are shown 1-based: region 0 is displayed as chapter 1.
        _chapter.text = string.Format(LocalizationMediator.Localize("chapter"), (regionId + 1));

        _regionId = regionId;
        CreateButtons();

        _panelStars = GetPanelStars();
        int completed = Mediators.ProgressionMediator.GetCompletedLevels();
        // Whole regions completed, then decremented to the index of the last completed one; e.g.
        // with 10 levels per region and 25 completed, 25 / 10 = 2, so region 1.
        int furthestRegion = completed / Constants.LEVELS_PER_REGION;

        --furthestRegion;

        int last = GetLastStarCount(regionId);

        // The full stamp plays when the chapter intro flag is set, the region has stars and it is
        // the one just completed. Otherwise the stamp animates from the last shown count if the
        // count grew. A last count of -1 means never shown and falls through to the static stamp.
        if (ChapterMediator.ShowChapterIntro && _panelStars > 0 && regionId == furthestRegion)
        {
            StartCoroutine(StampMapComplete());
        }
        else if (_panelStars > last && last >= 0)
        {
            StartCoroutine(StampMapUpdated(last));
        }
        else
        {
            SetStampState(_panelStars);
        }

        // Recorded after the branch is chosen, so a later Setup of this region only animates if
        // its stars increase again.
        SetLastStarCount(regionId, _panelStars);
        SetUpMoreComing();
    }

    private void SetUpMoreComing()
    {
        // The more-coming marker belongs only on the final chapter once every puzzle is done; it
        // is instantiated on first need and only toggled afterwards.
        bool moreComing = _regionId == ChapterMediator.GetChapterAmount() - 1 && ChapterMediator.CompletedAllPuzzles();

        if (_moreComingSpawn)
        {
            _moreComingSpawn.SetActive(moreComing);
        }
        else
        {
            if(!moreComing) return;

            _moreComingSpawn = Instantiate(_moreComingPrefab);
            _moreComingSpawn.GetComponent<RectTransform>().SetParent(_moreComingParent, false);
        }
    }

    private static int GetLastStarCount(int region)
    {
        // Regions never recorded report -1, which Setup treats as having no previous count.
        if (region >= _lastPanelStars.Count)
            return -1;
        return _lastPanelStars[region];
    }
     
    private static void SetLastStarCount(int region, int count)
    {
        while (_lastPanelStars.Count <= region) _lastPanelStars.Add(-1);
        _lastPanelStars[region] = count;
    }

    public void OverlayFriend(SocialPlayer friend, int level)
    {
        // Turns an absolute level number into this region's button index; the level must lie
        // inside this region.
        level -= _regionId*Constants.LEVELS_PER_REGION;
        _levelButtons[level].OverlayFriend(friend);
    }

    /// <summary>
    /// Full stamp sequence: wait, show the stamper and trigger its animation, then reveal the stars
    /// with sound, burst and star sounds. After a further wait the plane flies off, unless every
    /// puzzle is already done.
    /// </summary>
    private IEnumerator StampMapComplete()
    {
        yield return new WaitForSeconds(_stampInitialWait);

        _stamper.SetActive(true);

        _flatStamp.SetTrigger("Play");

        yield return new WaitForSeconds(_stampFallWait);

        SetStampState(_panelStars);

        AudioController.Instance.PlaySound("stamp");
        _stampBurst.gameObject.SetActive(true);
        _stampBurst.Play(true);

        StartCoroutine(MapStarSounds(_panelStars));

        yield return new WaitForSeconds(_stampFlyOffWait);

        if (ChapterMediator.CompletedAllPuzzles() == false)
        {
            PlayFlyOff();
        }
    }

    /// <summary>
    /// Shows the previous count first, so the stamp visibly changes to the new count when it lands;
    /// no fly-off follows this variant.
    /// </summary>
    private IEnumerator StampMapUpdated(int last)
    {
        SetStampState(last);

        yield return new WaitForSeconds(_stampInitialWait);

        _stamper.SetActive(true);

        _flatStamp.SetTrigger("Play");

        yield return new WaitForSeconds(_stampFallWait);

        SetStampState(_panelStars);

        AudioController.Instance.PlaySound("stamp");
        _stampBurst.gameObject.SetActive(true);
        _stampBurst.Play(true);

        StartCoroutine(MapStarSounds(_panelStars));
    }

    /// <summary>
    /// Plays up to three star sounds spaced by _stampStarSoundWait; counts above 3 still play
    /// three, and 0 or -1 play none.
    /// </summary>
    private IEnumerator MapStarSounds(int stars)
    {
        yield return new WaitForSeconds(_stampStarSoundInitialWait);

        if (stars >= 1)
        {
            AudioController.Instance.PlaySound("GameStar_1");
        }

        if (stars >= 2)
        {
            yield return new WaitForSeconds(_stampStarSoundWait);
            AudioController.Instance.PlaySound("GameStar_2");
        }

        if (stars >= 3)
        {
            yield return new WaitForSeconds(_stampStarSoundWait);
            AudioController.Instance.PlaySound("GameStar_3");
        }
    }

    private void SetStampState(int starAmount)
    {
        // A negative count hides the stamp. Star i is shown and its particles play on awake when i
        // < starAmount, so a count of 2 lights stars 0 and 1.
        _stamp.enabled = starAmount >= 0;

        for (int i = 0; i < _stars.Length; i++)
        {
            _stars[i].enabled = i < starAmount;
            _starParticles[i].playOnAwake = i < starAmount;
        }
    }

    private int GetPanelStars()
    {
        // Returns -1 unless the saved star list reaches the end of this region.
        int totalLevels = (_regionId + 1)*Constants.LEVELS_PER_REGION;

        System.Collections.Generic.List<int> stars = GameStateAssistant.Stars;

        if (stars.Count < totalLevels) return -1;

        int regionTotal = 0;

        int start = _regionId*Constants.LEVELS_PER_REGION;
        int end = start + Constants.LEVELS_PER_REGION;

        for (int i = start; i < end; i++)
        {
            regionTotal += stars[i];
        }

        // Maps the region's star sum to stamp stars by thirds of 90: 30 gives 0.333/0.333 = 1.001,
        // so 1; 60 gives 2.002, so 2; 90 gives 3.003, so 3.
        float ratio = (regionTotal/90f);

        int panelStars = (int)(ratio / 0.333f);

        return panelStars;
    }

    private void CreateButtons()
    {
        // Without a base button template no buttons are built or initialized.
        if (_levelButtonBase == null)
            return;

        // Buttons are created only once per panel; later Setup calls just re-initialize them for
        // the new region.
        if (_levelButtons == null)
        {
            _levelButtons = new LevelButton[Constants.LEVELS_PER_REGION];

            // move last button level to bottom first for layouting
            _levelButtonBase.transform.SetAsLastSibling();
            _levelButtons[0] = _levelButtonBase.GetComponent<LevelButton>();

            // Each clone shares the base button's parent and moves to the end, so the siblings are
            // the base followed by the clones in index order.
            for (int i = 1; i < Constants.LEVELS_PER_REGION; i++)
            {
                GameObject go = Instantiate(_levelButtonBase);
                go.transform.SetParent(_levelButtonBase.transform.parent, false);

                // move new button to layout at the bottom too
                go.transform.SetAsLastSibling();

                _levelButtons[i] = go.GetComponent<LevelButton>();
            }
        }

        for (int i = 0; i < _levelButtons.Length; i++)
        {
            // Each button receives its absolute level number, which is the region offset plus its
            // index.
            _levelButtons[i].Init(i + _regionId * Constants.LEVELS_PER_REGION);
        }
    }

    public void PlayFlyOff()
    {
        // With no plane assigned nothing happens. Otherwise the region intro popup opens 3 seconds
        // after the flight starts, the same length as the plane's fixed flight time.
        if (_plane == null) return;

        _plane.FlyOff();

        Coroutiner.WaitTimeThenAction( () =>
        {
            PopupMachine.Spawn(new RegionIntroPopup(), false);
        },
        3f);
    }

    public void PlayFirstFlyIn()
    {
        GameObject go = Instantiate(_initialFlyIn);

        if (go == null) return;

        // Parents the clone to this panel and keeps its local layout, since worldPositionStays is
        // false.
        go.transform.SetParent(transform, false);
    }

    public void CheckForFriends()
    {
        // Needs the buttons created by Setup before it is called.
        for (int i = 0; i < _levelButtons.Length; i++)
        {
           _levelButtons[i].CheckForOverlay();
        }
    }
}
