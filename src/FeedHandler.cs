using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using BraleTix.Net;
using Mediators.Tutorial;
using LANTAVAN.Server;
using UserInterface.States;

/// <summary>
/// Keeps a single pop-up slot and serves posts from a queue, from celebrity progress, or from
/// puzzle counters that are saved in PlayerPrefs.
/// </summary>
public class FeedHandler : MonoBehaviour {

   // Singleton
    #region Singleton
    public static FeedHandler Instance {
         get {
             if (_instance) return _instance;
             // The scene is searched only while no instance is cached; with none present this
             // returns null on every call.
             _instance = FindObjectOfType(typeof(FeedHandler)) as FeedHandler;
             return _instance;
         }
     }
     #endregion

    // static reference
    private static FeedHandler _instance;

    // Encoding the Type of Message being displayed (to help with toot priority).
    public enum FeedType
    {
         /// <summary>
         /// Posts in the message list are grouped by these values through ReturnMessage.
         /// </summary>
         Positive,  // positive tweet (level complete) (weight = 1)
		Neutral, // neutral tweet (no level complete) (weight = 2)
		Upgraded, // tweet about a purchase (weight = 3)
		Away,   // tweet about the user coming back from being away
        Hint, // tweet about a hint being used
        PostVisitGuest, // tweet about a regualr guest visiting
        PostVisitCeleb, // tweet about a celeb visiting
        Event, // tweet about an event being released
        Unknown, // unknown
        Tutorial
    };

    private Coroutine _tweetTimerCoroutine;
    public float tweetDuration = 3.5f; // length of time the tweet is shown

    /**
     * @brief whether the continued feed is currently running
     */
    public bool FeedActive = false;


	private int _puzzlesSincePurchase = 0;
	private int _puzzlesPlayed = 0;
	private bool _decorStatus = false;
	private bool _positiveStatus = false;

    public List<FeedMessage> currentMessages = new List<FeedMessage>();
	private Queue<FeedMessage> _feedQueue = new Queue<FeedMessage> () ;

	private int _sessionToots; // the number of toots seen this session, will reset upon restart

	public TooterFeedPopUp currentFeedObject;
	private Transform _popUpPanel;
    public GameObject feedPrefab;

    #region References
    /// <summary>
    /// _feedMessageDelay and _hideNormalToots are not read by the code shown here.
    /// </summary>
    private float _feedMessageDelay = 30f; // the delay between each masage in the feed (this will be increased over time)
	private bool _hideNormalToots = true; // whether toots that don't relate to a player purchase can be seen
	/// <summary>
	/// After this many puzzles, the next decided post comes from the purchase, positive or neutral
	/// groups.
	/// </summary>
	private int _tootFrequency = 4; 
	/// <summary>
	/// After this many puzzles with no purchase, an Away post is chosen first and all counters
	/// reset.
	/// </summary>
	private int _nonPurchaseTootFrequency = 8; 
    #endregion

    // Use this for initialization
    void Start () {
		DontDestroyOnLoad (gameObject);

        // This passes the current server time, so the difference inside is zero and the Away check
        // at start fails.
        InitialiseFeedInformation(NetManager.Instance.ServerTimeUTC);

        _puzzlesSincePurchase = PlayerPrefs.GetInt("PuzzlesSincePurchase");
        _puzzlesPlayed = PlayerPrefs.GetInt("PuzzlesPlayed");
        _decorStatus = PlayerPrefs.GetInt("DecorStatus") == 1;
        _positiveStatus = PlayerPrefs.GetInt("PositiveStatus") == 1;
    }

    /**
     * @brief Loads the right message on start up of the game (if we are supposed to)
     */
    public void InitialiseFeedInformation(DateTime timeSinceLoad)
    {
        // The result is negative when the passed time is earlier; four or more hours back queues
        // one to three Away posts, since Range's int maximum is exclusive.
        if ((timeSinceLoad-NetManager.Instance.ServerTimeUTC).TotalHours <= -4)
        {
            // add a few away messages to the feed
            AddMessagesToQueue(FeedType.Away, UnityEngine.Random.Range(1, 4));
        }
    }

    public void IteratePuzzlesPlayed()
    {
		_puzzlesSincePurchase += 1;
		_puzzlesPlayed += 1;
		PlayerPrefs.SetInt ("PuzzlesSincePurchase", _puzzlesSincePurchase);
		PlayerPrefs.SetInt ("PuzzlesPlayed", _puzzlesPlayed);
    }

	/// <summary>
	/// Both flags remain set until DetermineFeedMessage resets them at the next frequency
	/// threshold.
	/// </summary>
	public void UpdateTootPriorityInformation(bool decor = false, bool positive = false)
	{
		if (decor) 
		{
			_decorStatus = true;
			_puzzlesSincePurchase = 0;

			// update player prefs here
			PlayerPrefs.SetInt("PuzzlesSincePurchase", 0);
			PlayerPrefs.SetInt ("DecorStatus", 1);
		} 

		if (positive) 
		{
			_positiveStatus = true;

			// update player prefs here
			PlayerPrefs.SetInt("PositiveStatus", 1);
		}
	}

	private FeedMessage DetermineFeedMessage()
	{
		FeedMessage feedMessage = null;

		// check if the number of puzzles since purchase is greater than the determinted amount
		if(_puzzlesSincePurchase >= _nonPurchaseTootFrequency)
		{
			// This check comes before the tootFrequency check, so once 8 puzzles have passed
			// without a purchase, Away always wins.
			_puzzlesSincePurchase = 0;
			PlayerPrefs.SetInt("PuzzlesSincePurchase", 0);

			_puzzlesPlayed = 0;
			PlayerPrefs.SetInt("PuzzlesPlayed", 0);
			_decorStatus = false;
			_positiveStatus = false;
			PlayerPrefs.SetInt("DecorStatus", 0);
			PlayerPrefs.SetInt("PositiveStatus", 0);
            StopContinuedFeed();

            var landState = UserInterface.System.StateMachine.State as LandingState;
            if (landState != null)
            {
                landState.GetControl<LandingControl>().JiggleRestaurant(true);
            }
            return ReturnMessage (FeedType.Away);
		}

		if (_puzzlesPlayed >= _tootFrequency)
		{
			// PuzzlesPlayed and both flags are reset in PlayerPrefs before the branch, so a
			// purchase post outranks a positive one, which outranks neutral.
			_puzzlesPlayed = 0;
			PlayerPrefs.SetInt("PuzzlesPlayed", 0);
			PlayerPrefs.SetInt("DecorStatus", 0);
			PlayerPrefs.SetInt("PositiveStatus", 0);
            
			if (_decorStatus == true) 
			{
				_decorStatus = false;
				_positiveStatus = false;
                StopContinuedFeed();
                return ReturnMessage (FeedType.Upgraded);

			}
			if (_positiveStatus == true) 
			{
				_decorStatus = false;
				_positiveStatus = false;
                StopContinuedFeed();
                return ReturnMessage (FeedType.Positive);
			}

			_decorStatus = false;
			_positiveStatus = false;
            StopContinuedFeed();
            return ReturnMessage (FeedType.Neutral);
		}

		// if none of these options are true
		return feedMessage;
	}

	public FeedMessage ReturnMessage(FeedType type) // tell us what message to return
	{
		List<FeedMessage> allMessages = FeedMessageInformation.messages;
		List<FeedMessage> typeMessages = new List<FeedMessage> ();

		for(int i =0; i < allMessages.Count; i++) // loop through messages
		{
			if (allMessages[i].type == type) // if it's the right type
			{
				typeMessages.Add (allMessages [i]); // if the message matches the type
			}
		}


        // return 
        FeedMessage feedMessage = typeMessages[UnityEngine.Random.Range(0, typeMessages.Count)];
        return feedMessage;
	}

    public void AddMoneySpendTweets()
    {
        // Range(1, 1) always returns 1, so exactly one purchase post is queued.
        AddMessagesToQueue(FeedType.Upgraded, UnityEngine.Random.Range(1, 1));
    }

	public void AddMessagesToQueue(FeedType type,int amount)
	{
		for (int i = 0; i < amount; i++)
		{
            _feedQueue.Enqueue(ReturnMessage(type));
		}
	}

    // a public function that gets called to trigger a feed message
    // needs to negotiate the different scenarios (such as a celebrity tweet over a regular tweet)
    public FeedMessage FetchFeedMessage(bool forceCeleb = false, int id = -1) // scenario where we want to fetch a message
	{
		// An id of -1 asks for an eligible celebrity post; any other id returns that exact post.
		// forceCeleb does not change anything here.
		FeedMessage feedMessage = ProcessCelebrityTootRequest (id);

		if (null != feedMessage) { return feedMessage; }

		return DetermineFeedMessage ();
	}
	
	public void TriggerContinuedFeed()
	{
        // The feed stays off until the tutorial's "celeb" checkpoint is cleared, and a running
        // timer is never started twice.
        if (!TutorialMediator.CheckPointsCleared.Contains("celeb")) { return; }

        if (_tweetTimerCoroutine != null) { return; }

        FeedActive = true;
        _tweetTimerCoroutine = StartCoroutine(QueueFeed());
	}

	public void StopContinuedFeed()
	{
        if (_tweetTimerCoroutine == null) { return; }

        // Clearing the handle lets TriggerContinuedFeed start a new timer later.
        FeedActive = false;
		StopCoroutine (_tweetTimerCoroutine);
        _tweetTimerCoroutine = null;
		ClearFeedMessage ();
	}

	public void AddPurchaseToot() // this function can be used to add a purchase toot to the feed immediately
	{
		TriggerFeedMessage(-1, false, ReturnMessage (FeedType.Upgraded));
	}

	public void TriggerFeedMessage(int id = -1, bool getCelebToot = false, FeedMessage message = null) // trigger a celebrity message if true
	{
		// Only one pop-up is shown at a time; the reference must be cleared elsewhere before
		// another can appear.
		if (currentFeedObject != null)
			return;

		GameObject newFeedObject = Instantiate (feedPrefab) as GameObject;

        if (_popUpPanel == null)
        {
            // The panel is looked up by name on first use and cached; this throws if no object
            // called "Tooter" exists.
            _popUpPanel = GameObject.Find("Tooter").transform;
        }

        newFeedObject.transform.SetParent(_popUpPanel, false);

        TooterFeedPopUp feedReference = newFeedObject.GetComponent<TooterFeedPopUp>();

        if (message != null)
        {
            feedReference.TriggerFeedMessage(message, this);
        }
        else
        {
            // A passed message comes first; with no id, the queue beats fetched posts unless a
            // celebrity post is forced.
            if (id == -1)
            {
                if (getCelebToot && id == -1) // if it's forced to be a celebrity toot
                {
                    feedReference.TriggerFeedMessage(FetchFeedMessage(true), this);
                }
                else if (getCelebToot && id != -1) // if it's forced to be a celebrity toot
                {
                    feedReference.TriggerFeedMessage(FetchFeedMessage(true, id), this);
                }
                else if (_feedQueue.Count > 0)
                {
                    feedReference.TriggerFeedMessage(_feedQueue.Dequeue(), this);
                }
                else
                {
                    feedReference.TriggerFeedMessage(FetchFeedMessage(), this);
                }
            }
            else
            {
                if (getCelebToot && id != -1) // if it's forced to be a celebrity toot
                {
                    feedReference.TriggerFeedMessage(FetchFeedMessage(true, id), this);
                }
                else
                {
                    // A real id without a forced celebrity shows that post directly and does not
                    // mark it seen.
                    feedReference.TriggerFeedMessage(FeedMessageInformation.GetToot(id), this);
                }
            }
        }

		currentFeedObject = feedReference;
	}

	
	public void ClearFeedMessage() 
	{
        if (currentFeedObject != null)
        {
            currentFeedObject.DestroyMessage();
        }
    }

    public static List<FeedMessage> ShuffleList(List<FeedMessage> aList)
    {
        var rng = new System.Random();
        var count = aList.Count;
        for (int i = 0; i < count; i++)
        {
            // This is a Fisher–Yates swap: r falls in [i, count), so for count 4 and i 1, r is 1,
            // 2 or 3. The list is shuffled in place.
            var r = i + (int)(rng.NextDouble() * (count - i));
            var tmp = aList[r];
            aList[r] = aList[i];
            aList[i] = tmp;
        }
        return aList;
    }

    /// <summary>
    /// Shows just one post after one second; the handle is not cleared when it ends, so the feed
    /// cannot be triggered again until StopContinuedFeed runs.
    /// </summary>
    private IEnumerator QueueFeed()
    {
        yield return new WaitForSeconds(1f);
        // fire a toot
        TriggerFeedMessage();
    }

    public void AddCelebrityVistTweets(Celebrity celebrity)
    {
    }

    bool CelebrityTweetSeen(int tweetId)
    {
        for (int i = 0; i < GameStateAssistant.TootsShown.Count; i++)
        {
            if (tweetId == GameStateAssistant.TootsShown[i])
            {
                return true;
            }
        }
        return false;
    }

    public void FireSpecifiedToot(int tootId)
    {
    }

    private FeedMessage ProcessCelebrityTootRequest(int tootId = -1)
    {
        /*
         * Here we are just trying to randomly add a celeb toot to the feed at any available time
         */
        if(tootId == -1)
        {
            Celebrity selectedCeleb = SelectEligibleCelebrity();

            // this is the entry for seeing celeb toots
            if(selectedCeleb != null)
            {
                // pass the selected celeb to the celeb mediator and return which appearance we are on
                // 0 = all hidden, 1 = first toot shown, 2 = second toot shown, 3 = all shown
                int celebIndex = CelebrityHandler.DetermineCelebrityAppearance(selectedCeleb);
                // return how many celeb toots have been shown
                int tootsSeen = GetTootsSeen(selectedCeleb);
                
                // if the two values are equal and the number of levels complete is greater than or equal to the current expected target
                if (celebIndex == tootsSeen && Mediators.ProgressionMediator.GetCompletedLevels() >= CalculateRevisedTootIndex(selectedCeleb, tootsSeen))
                {
                    // This gate is used when shown posts match the appearance stage; otherwise the
                    // raw target at index tootsSeen is used, which needs tootsSeen to be less than
                    // the target count.
                    return FetchUnseenTweet(selectedCeleb);
                    
                }
                // if the two values are not equal but the number of levels complete is greater than or equal to the current expected target
                else if (celebIndex != tootsSeen && Mediators.ProgressionMediator.GetCompletedLevels() >= selectedCeleb.tootProgressionTargets[tootsSeen])
                {
                    return FetchUnseenTweet(selectedCeleb);
                }
            }
        }

        // if we have been passed an id for a specific message - for example from an event this will be called instead
        else
        {
            
            // Requested ids are marked seen once, so repeated requests never duplicate the record.
            if (!CelebrityTweetSeen(tootId))
            {
                Debug.Log("Going to Add the Celebrity seen to data here");
                GameStateAssistant.AddTootShown(tootId);
            }

            return FeedMessageInformation.GetToot(tootId);
        }
        return null;
        
    }

    private Celebrity SelectEligibleCelebrity()
    {
        Celebrity selectedCeleb = null;

        // get all eligible celebs
        List<Celebrity> eligibleCelebs = new List<Celebrity>();

        // for all the celebs we have on offer
        for (int i = 0; i < CelebrityStandin.celebrities.Count; i++)
        {
            // for each requirement we have across all celebs
            for (int x = 0; x < CelebrityStandin.celebrities[i].requirements.Count; x++)
            {
                // if it's not been seen (i.e. it's eligible to be seen) - note: this assumes that a tweets are ordered intentionally
                if (!CelebrityTweetSeen(CelebrityStandin.celebrities[i].requirements[x].tootId))
                {
                    // A celebrity is added once for each unseen post, so duplicates can appear;
                    // they do not change the minimum chosen below.
                    eligibleCelebs.Add(CelebrityStandin.celebrities[i]);
                }
            }
        }

        // return the eligible celeb with the lowest first toot progression target
        for (int i = 0; i < eligibleCelebs.Count; i++)
        {
            if(selectedCeleb == null)
            {
                selectedCeleb = eligibleCelebs[i];
            }
            else
            {
                // A strict comparison keeps the earliest celebrity when first targets are equal.
                if(selectedCeleb.tootProgressionTargets[0] > eligibleCelebs[i].tootProgressionTargets[0])
                {
                    selectedCeleb = eligibleCelebs[i];
                }
            }
        }

        return selectedCeleb;
    }

    /**
     * @brief return how many toots for the selected celeb have been seen
     */
    private int GetTootsSeen(Celebrity celebrity)
    {
        int index = 0;
        if(celebrity != null)
        {
            for (int i = 0; i < celebrity.requirements.Count; i++)
            {
                if (CelebrityTweetSeen(celebrity.requirements[i].tootId))
                {
                    index++;
                }
            }
        }
        return index;
    }

    /**
     * @brief Works to find the next unseen tweet to serve to the user
     */
    private FeedMessage FetchUnseenTweet(Celebrity celebrity)
    {
        List<FeedMessage> possibleMessages = new List<FeedMessage>();
        // loop through all possible requirements
        for (int i = 0; i < celebrity.requirements.Count; i++)
        {
            
            // if we have not seen the tweet ever 
            if (!CelebrityTweetSeen(celebrity.requirements[i].tootId))
            {
                // add it to the possible messages list
                FeedMessage message = FeedMessageInformation.GetToot(celebrity.requirements[i].tootId);
                if(message != null)
                {
                    
                    possibleMessages.Add(message);
                }
            }
        }

        // select one at random
        if(possibleMessages.Count > 0)
        {
            FeedMessage message = possibleMessages[UnityEngine.Random.Range(0, possibleMessages.Count)];
            // The result is unused; the post is marked seen before it is returned.
            Celebrity selectedCeleb = FeedMessageInformation.DetermineTweetOwnership(message.id);
           
            // add the message to the seen list and return it
            GameStateAssistant.AddTootShown(message.id);
            CelebrityHandler.UpdateCelebSeenProducts();
            return message;
        }

        // else fudge null
        return null;
       
    }

    /**
     * @brief Rather than pre-calculate the linear scale that is used for celeb progression 
     * this function returns the revised limit as a float after an x number of toots are shown. The float is ceil'd before a return value is provided
     */
    private int CalculateRevisedTootIndex(Celebrity celebrity, int seenToots)
    {
        int currentValue = celebrity.tootProgressionTargets[0];
        for (int i = 0; i < seenToots; i++)
        {
            // Half the difference is rounded up: with targets 10 and 21 and one post seen,
            // 10 + ceil(11/2) gives 16. This needs seenToots + 1
            // targets.
            int nextIndex = Mathf.CeilToInt((celebrity.tootProgressionTargets[i + 1] - currentValue) / 2f);
            currentValue += nextIndex;
        }
        return currentValue;
    }

    public void SetFreezeOnCurrent(bool freeze = false)
    {
        if(currentFeedObject != null)
        {
            currentFeedObject.SetFreeze(freeze);
        }
    }
}
