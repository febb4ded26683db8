/*
 * Drives the landing screen's region list through ElementTiler. Start takes the region count from
 * progression, builds the LandingPanel pool and blocks scrolling while listed popups are open. It
 * then either plays an intro animation or jumps near the last regions. A frame later, friend data
 * fills the static levelsWithFriends map and every panel rechecks its friends. When a UI state
 * ends, the tiler position is cached in the static _lastScroll.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Mediators.Tutorial;
using UserInterface.Popups;

public class LandingContentTiler : MonoBehaviour
{
    public ElementTiler tiler;

    private LandingPanel[] _panels;

	/// <summary>
	/// Recreated on every Start, which drops friends from earlier instances.
	/// </summary>
	public static Dictionary<int, SocialPlayer> levelsWithFriends;

	/// <summary>
	/// Set in Start; the static IsScrolling reads through it.
	/// </summary>
	private static LandingContentTiler _instance;
    [SerializeField] private Transform _contentParent;
	[SerializeField] private GameObject _endingPanelPrefab;
	private GameObject _endPanel;

	private int _displayedRegions;
	private bool _canScroll = true;
	private bool _comingSoon = true;
	private bool _showingNextRegionPreview;
	/// <summary>
	/// Delays in seconds used by the intro animations.
	/// </summary>
	private float _planeFlyOffWait = 5;
	private float _planeFlyOffWaitPost = 1.7f;

	private static int _lastScroll = -1; 

    private void Start()
    {
		_instance = this;
		levelsWithFriends = new Dictionary<int, SocialPlayer>();

		//scroll to either upcoming region, or upcoming chapter
		int dLength = Mediators.ProgressionMediator.GetCompletedLevels() % LANTAVAN.Server.Constants.LEVELS_PER_REGION; 
		_showingNextRegionPreview = dLength > 15;

		int previewBit = _showingNextRegionPreview ? 1 : 0;
		_displayedRegions = Mediators.ProgressionMediator.GetCompletedRegions() + 1 + previewBit; // Plus the region following the most recent completed one
		
		int chapterAmount = ChapterMediator.GetChapterAmount();
		// Example: 3 completed regions plus a preview gives 5; with 4 chapters it is capped at 4,
		// and the preview is dropped because no further region exists.
		if (_displayedRegions > chapterAmount)
		{
			_displayedRegions = chapterAmount;
			_showingNextRegionPreview = false;
		}

		_panels = GetPanelBehaviours(tiler.SetUp(_displayedRegions, UpdatePanel));
		// The page that makes the last three regions the first rows; with 5 regions this is page
		// 2, and with fewer than 3 it is page 0.
		int jumpTo = Mathf.Max(_displayedRegions - 3, 0);

		_comingSoon = ChapterMediator.CompletedAllPuzzles();

		if (_comingSoon)
		{
			tiler.scroller.bottomPadding = 400;
		}

        // The scroller calls this check; scrolling is refused while _canScroll is false or any
        // listed popup is active.
        tiler.scroller.canScrollCheck = () => 
        {
            return _canScroll && 
                !UserInterface.System.PopupMachine.IsSpecificActive(typeof(DiamondStorePopup)) && 
                !UserInterface.System.PopupMachine.IsSpecificActive(typeof(GlobalStorePopup)) && 
                !UserInterface.System.PopupMachine.IsSpecificActive(typeof(DailySigninPopup)) && 
				!UserInterface.System.PopupMachine.IsSpecificActive(typeof(OptionsPopup)) && 
				!UserInterface.System.PopupMachine.IsSpecificActive(typeof(MessagesPopup)) && 
				!UserInterface.System.PopupMachine.IsSpecificActive(typeof(GetLifePopup)) && 
				!UserInterface.System.PopupMachine.IsSpecificActive(typeof(AnnouncePopop)) && 
                !UserInterface.System.PopupMachine.IsSpecificActive(typeof(AchievementPopup));
        };
		
		Debug.Log(string.Format("more coming: {0} show intro: {1}", _comingSoon, ChapterMediator.ShowChapterIntro));
		//check if intro animation required
		if (ChapterMediator.ShowChapterIntro)
		{
			if (_comingSoon)
				StartCoroutine(AnimateComingSoon());
			else
				StartCoroutine(AnimateRegionChange());

			_canScroll = false;
		}
		else
		{
			tiler.JumpToPage(jumpTo);
			StartCoroutine (SetScrollToPosition());
		}
		
		UserInterface.System.StateMachine.OnStateEnding += CacheScrollPosition;

        StartCoroutine(OverlayFriends());
	}

    private void UpdateFriendsOnPanels()
    {
        for(int i = 0; i < _panels.Length; i++)
        {
            _panels[i].CheckForFriends();
        }
    }

    //retrieve the friends and build a levelsWithFriends hash
    private IEnumerator OverlayFriends()
    {
        yield return null; // give a chance for everything to have started
        FriendMediator.RetrieveFriendData((result, friends) => 
            {
                // The reply may arrive after this object is destroyed; Unity's overloaded null
                // check on this and gameObject catches that case.
                if (result.Succeeded == false
                    || this == null || friends == null || gameObject == null)
                    {
                    return;
                }

                for (int i = 0; i < friends.Count; i++) 
                {
                    // Friends are keyed by their score count minus one, so a friend with 4 scores
                    // goes under 3; friends with no scores are skipped.
                    int scoreCount = friends[i].Data.Scores.Count;
                    if (scoreCount == 0) continue;
                    scoreCount -= 1;

                    // If another friend has already claimed this position, skip.
                    if (levelsWithFriends.ContainsKey(scoreCount)) 
                    {
                        continue;
                    }

                    levelsWithFriends.Add(scoreCount, friends[i]);
                }
                UpdateFriendsOnPanels();
            }
        );
	}


	private IEnumerator SetScrollToPosition()
	{
		// The preview with more than 2 regions starts at 0.5, the preview with 2 or fewer at 0,
		// and no preview at 1.
		float pos = _showingNextRegionPreview? (_displayedRegions > 2? 0.5f : 0) : 1;

		yield return new WaitForEndOfFrame();
		tiler.scroller.SetScrollPosition (pos, _comingSoon);

		if (_comingSoon) 
		{
			//a bug caused a scroll delay, this fixes it 
			tiler.scroller.SetScrollPosition (pos, true);
		}
	}

	private IEnumerator AnimateRegionChange()
	{
		yield return new WaitForEndOfFrame();

		tiler.JumpToPage(Mathf.Max(_displayedRegions - 3, 0));

        // Starts at 0 when exactly 2 regions are shown, otherwise at 0.5, then eases to 1 over 1.8
        // seconds after a 6-second wait.
        float initialPos = _displayedRegions == 2 ? 0f : 0.5f;

		tiler.scroller.NormalisedScroll = initialPos;

		yield return new WaitForSeconds(_planeFlyOffWait + 1f /* Loading delay before promotion begins */);
		
		float startTime = Time.time;
		float span = 1.8f;
		float p = 0;

		AnimationCurve curve = AnimationCurve.EaseInOut (0, 0, 1, 1);

		while (p < 1)
		{
			// The curve passes 1 through unchanged, so the loop ends once the span has elapsed.
			p = Mathf.Clamp01((Time.time - startTime) / span);
			p = curve.Evaluate(p);
			
			float pos = Mathf.Lerp(initialPos, 1, p);
			tiler.scroller.NormalisedScroll = pos;
			
			yield return null;
		} 

		yield return new WaitForSeconds(_planeFlyOffWaitPost);

        TutorialMediator.CheckForStep(GamePosition.PostRegionChange);
		
		ChapterMediator.ShowChapterIntro = false;
		_canScroll = true;
	}

	private IEnumerator AnimateComingSoon()
	{
		yield return new WaitForEndOfFrame();
		
		tiler.JumpToPage(Mathf.Max(_displayedRegions - 3, 0));
		// Starts at 0.8 and, after the fly-off wait, eases to 1 over 1.2 seconds.
		tiler.scroller.SetScrollPosition (0.8f, true);
		
		yield return new WaitForSeconds(_planeFlyOffWait);
		
		float startTime = Time.time;
		float span = 1.2f;
		float p = 0;
		
		AnimationCurve curve = AnimationCurve.EaseInOut (0, 0, 1, 1);
		
		while (p < 1)
		{
			p = Mathf.Clamp01((Time.time - startTime) / span);
			p = curve.Evaluate(p);
			
			float pos = Mathf.Lerp(0.8f, 1, p);
			tiler.scroller.SetScrollPosition (pos, true);
			
			yield return null;
		} 

		ChapterMediator.ShowChapterIntro = false;
		_canScroll = true;
	}

	
	private LandingPanel[] GetPanelBehaviours(GameObject[] panels)
	{
        LandingPanel[] tilers = new LandingPanel[panels.Length];

		for (int i = 0; i < panels.Length; i++)
		{
            tilers[i] = panels[i].GetComponent<LandingPanel>();
		}

		return tilers;
	}

	/// <summary>
	/// Friends are rechecked after Setup so the refilled panel reflects its new row.
	/// </summary>
	public void UpdatePanel(int panel, int content)
	{
		_panels[panel].Setup(content);

		if (_endPanel != null)
		{
			_endPanel.SetActive(tiler.CurrentPos < tiler.VirtualRows);
		}

		_panels[panel].CheckForFriends();
	}

	/// <summary>
	/// Needs some instance's Start to have run first; otherwise there is no instance to read.
	/// </summary>
	public static bool IsScrolling()
	{
		return _instance.tiler.scroller.IsScrolling();
	}

	private void CacheScrollPosition(UserInterface.System.IState state)
	{
		// Unsubscribes itself, so each subscription caches the position at most once.
		UserInterface.System.StateMachine.OnStateEnding -= CacheScrollPosition; 
		
		_lastScroll = tiler.CurrentPos;
	}
}
