/*
 * Shows where the user ranks among friends on one level and animates the user's panel climbing to
 * that rank. BeginPopup fetches friends by score asynchronously. SpawnPanels lays out one panel
 * per scored friend and places the user below the real rank, and CenterPanel scrolls to that
 * start. The climb starts in whichever comes last, the fetch return or BeginPostAnimation;
 * LerpPanelToPos then moves the user's panel up one slot at a time through LerpPanels. A deal icon
 * is shown alongside and respawned whenever DealConfirmationControl reports a purchase.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SocialModule;
using LANTAVAN.Localization;
using LANTAVAN.Utilities;

public class LevelLeaderboardControl : AnimatedPopupControl {
    /// <summary>
    /// Bounds of the random starting offset; Random.Range with ints excludes the maximum, so the
    /// user starts 15 to 24 slots below the target.
    /// </summary>
    public const int minLevelAboveTarget = 15;
    public const int maxLevelAboveTarget = 25;
    
    public GameObject panelTemp;
    public RectTransform contentParent;
    public RectTransform dealParent;
    public ScrollRect scroller;
    public AnimationCurve scaleCurve;
    public AnimationCurve speedCurve;
    public GameObject loadingSpinner;

    private float _windowHeight;
    private float _contentSize;
    private float _panelheight;
    /// <summary>
    /// _panels and _people are filled in step, so index i is the panel spawned for display slot i;
    /// the animation never reorders them.
    /// </summary>
    private List<RectTransform> _panels = new List<RectTransform>();
    private List<PersonPanel> _people = new List<PersonPanel>();
    /// <summary>
    /// Resting y of each slot, captured once the layout is switched off; panels are moved onto
    /// these values.
    /// </summary>
    private List<float> _panelPositions = new List<float>();
    private int _targetPos;
    private int _startPos;
    private bool _animateOnFetchReturn;
    private bool _fetchedFriends;

    public override void BeginPopup() {
        base.BeginPopup();
        
        LevelLeaderboardPopup levelLeaderBoardPopup = GetPopup<LevelLeaderboardPopup>();
        int level = levelLeaderBoardPopup.level;
        loadingSpinner.SetActive(true);
        // The guard covers the popup being destroyed before the fetch returns; the list is copied
        // before use.
        FriendMediator.RetreieveFriendsOrderedByScore(level, (result, fetchedFriends) => {
            if (this == null || contentParent == null || loadingSpinner == null) {
                return;
            }
            loadingSpinner.SetActive(false);
            if (!result.Succeeded || fetchedFriends == null) {
                return;
            }
            SpawnPanels(level, new List<SocialPlayer>(fetchedFriends));
        });
        // The deal is shown at once, without waiting for the fetch; the handler added here is
        // removed in Close.
        SpawnDeal();
        DealConfirmationControl.OnDealPurchased += OnDealPurchased;
    }

    private void SpawnPanels(int level, List<SocialPlayer> friends) {
        int playerScore = Mediators.ProgressionMediator.GetLevelScore(level);
        int offset = UnityEngine.Random.Range(minLevelAboveTarget, maxLevelAboveTarget);
        bool foundMe = false;
        SocialPlayer user = FriendMediator.UserAsSocialPlayer();
        int offsetIndex = 0;
        int index = 0;
        // Friends are walked in the given order until the first one with no score, or a zero
        // score, for this level; index ends as the count of scored friends.
        for (; index < friends.Count; ++index) {
            if (friends[index].Data.Scores.Count <= level || friends[index].Data.Scores[level] == 0) {
                break;
            }
            if (!foundMe) {
                // The first friend scoring below the player marks the real rank. Example: scores
                // 900, 700, 500 with a player score of 600 give target 2 and, with offset 15,
                // start 17.
                if (friends[index].Data.Scores[level] < playerScore) {
                    _targetPos = index;
                    _startPos = index + offset;
                    foundMe = true;
                }
            }
            if (foundMe) {
                // The user's panel goes in before the friend at its start slot. offsetIndex then
                // pushes that friend and every later one down by one, so slot numbers stay
                // contiguous.
                if (index == _startPos) {
                    SpawnPanel(user, index, level, true);
                    offsetIndex++;
                }
            }
            int posInPanel = index + offsetIndex;
            SpawnPanel(friends[index], posInPanel, level);
        }
        // With no lower scorer, the user goes last with start equal to target, so no climb
        // happens. If start lies beyond the list, the user goes last and climbs from there; for
        // example, with five scored friends start becomes 5.
        if (!foundMe) {
            _startPos = index;
            _targetPos = _startPos;
            SpawnPanel(user, _startPos, level, true);
        } else if (_startPos >= index) {
            _startPos = index;
            SpawnPanel(user, _startPos, level, true);
        }
        scroller.vertical = false;
        StartCoroutine(CenterPanel());
        // BeginPostAnimation already ran and deferred the climb to here.
        if (_animateOnFetchReturn) {
            StartAnimation();
        }
        _fetchedFriends = true;
    }

    private void SpawnDeal() {
        // Only the first child is replaced, so a respawn after a purchase swaps out the current
        // deal icon.
        if (dealParent.childCount > 0) {
            Destroy(dealParent.GetChild(0).gameObject);
        }
        GroupedProduct groupedProduct = Purchasing.ProductList.GetCurrentDeal();
        if (groupedProduct == null) {
            return;
        }
        GameObject dealIconObj = groupedProduct.GetIconObj();
        if (dealIconObj == null) {
            return;
        }
        GameObject icon = Instantiate(dealIconObj);
        RectTransform rect = icon.transform as RectTransform;
        rect.SetParent(dealParent, false);
        icon.GetComponent<DealPanel>().Init(groupedProduct);
    }

    private void OnDealPurchased() {
        SpawnDeal();    
    }

    public override void Close() {
        DealConfirmationControl.OnDealPurchased -= OnDealPurchased;
        base.Close();
    }

    private IEnumerator CenterPanel() {
        // Waits for the layout pass so the content height includes every spawned panel; panel
        // height assumes all panels are equal.
        yield return new WaitForEndOfFrame();
        RectTransform scrollRT = scroller.GetComponent<RectTransform>();
        _windowHeight = scrollRT.sizeDelta.y;
        _contentSize = contentParent.sizeDelta.y;
        _panelheight = _contentSize / _panels.Count;
        scroller.normalizedPosition = new Vector2(0, NormalisedPos(_startPos));
    }

    public void SpawnPanel(SocialPlayer friend, int position, int level, bool isUser = false) {
        if (IsObjNull(friend, "friend")) {return;}
        if (IsObjNull(friend.User, "friend.User")) {return;}
        if (IsObjNull(friend.Data, "friend.Data")) {return;}
        if (IsObjNull(friend.Data.Scores, "friend.Data.Scores")) {return;}
        if (IsObjNull(panelTemp, "panelTemp")) {return;}
        if (IsObjNull(contentParent, "contentParent")) {return;}
        GameObject spawn = Instantiate(panelTemp);
        if (IsObjNull(spawn, "spawn")) {return;}
        if (IsObjNull(_panels, "_panels")) {return;}
        _panels.Add(spawn.transform as RectTransform);
        PersonPanel person = spawn.GetComponent<PersonPanel>();
        if (IsObjNull(person, "person")) {return;}
        if (IsObjNull(_people, "_people")) {return;}
        _people.Add(person);
        string nameString = isUser ? LocalizationMediator.Localize("selfName") : GetFirstName(friend.User.Name);
        person.Init(nameString, friend.User.Id, friend.Data.Scores[level].ToString(), position);
        spawn.transform.SetParent(contentParent, false);
    }

    private bool IsObjNull(object thing, string objectName) {
        if (thing == null) {
            Debug.LogError(string.Format("LevelLeaderboard - SpawnPanel - {0} is null", objectName));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the text before the first space, e.g. "Ann Lee" gives "Ann"; null or empty gives
    /// empty.
    /// </summary>
    private string GetFirstName(string name) {
        if (string.IsNullOrEmpty(name)) {
            return string.Empty;
        }
        string[] splitName = name.Split(new char[] {' '});
        return splitName.Length > 0 ? splitName[0] : string.Empty;
    }

    public override void BeginPostAnimation() {
        // Together with SpawnPanels, this starts the climb exactly once, whichever of the two runs
        // second.
        if (_fetchedFriends) {
            StartAnimation();
        } else {
            _animateOnFetchReturn = true;
        }
        base.BeginPostAnimation();
    }

    private void StartAnimation() {
        StartCoroutine(LerpPanelToPos(_startPos, _targetPos));
    }

    /// <summary>
    /// Maps a slot to a ScrollRect vertical position, where 1 is the top, clamped to 0..1. Example:
    /// panel height 100, window 1000, content 3000 and slot 10 give y = 1000 - 350 = 650, then 650
    /// / 2000 = 0.325, for a result of 0.675.
    /// </summary>
    private float NormalisedPos(int panel) {
        float y = _panelheight * panel;
        // offset so the target instance is a little raised up
        y -= _windowHeight * 0.35f;
        return 1 - Mathf.Clamp(y / (_contentSize - _windowHeight), 0, 1);
    }

    private IEnumerator LerpPanelToPos(int startPos, int targetPos) {
        yield return null;
        // The layout group and size fitter are turned off so they stop overwriting the positions
        // set by hand.
        VerticalLayoutGroup layout = contentParent.GetComponent<VerticalLayoutGroup>();
        ContentSizeFitter fitter = contentParent.GetComponent<ContentSizeFitter>();
        if (layout) {
            layout.enabled = false;
        }
        if (fitter) {
            fitter.enabled = false;
        }
        if (_panels == null) {
            yield break;
        }
        for (int i = 0; i < _panels.Count; i++) {
            _panelPositions.Add(_panels[i].anchoredPosition.y);
        }
        yield return new WaitForSeconds(0.5f);
        int panelPos = startPos;
        // Total number of one-slot steps, held as a float so the progression below divides as
        // floating point; if start equals target, the loop never runs.
        float panels = startPos - targetPos;
        while (panelPos > targetPos) {
            AudioController.Instance.PlaySound("UpLeaderboard", 1.0f, false, 0.1f, 0f, 1f, false, false, 0.2f);
            // The fraction of steps done, reshaped by speedCurve, sets each step's length between
            // 0.1 and 1.2 seconds; e.g. with start 17 and target 2, at slot 10 the fraction is 7 /
            // 15.
            float progression = (startPos - panelPos) / panels;
            progression = Mathf.Clamp01(speedCurve.Evaluate(progression));
            float duration = Mathf.Lerp(0.1f, 1.2f, progression);
            // _panels[startPos] is the user's panel and moves to slot panelPos - 1. The friend
            // still resting there, whose _panels index equals that slot, drops to panelPos.
            yield return StartCoroutine(LerpPanels(startPos, panelPos - 1, panelPos - 1, panelPos, duration));
            panelPos--;
            // Extra sounds mark arriving at third, second or first place, but only when that place
            // is the final target.
            if (panelPos == 2 && targetPos == 2) {
                AudioController.Instance.PlaySound("UpLeaderboard_Top_03", 1.0f, false, 0.1f, 0f, 1f, false, false, 0.2f);
            }
            else if (panelPos == 1 && targetPos == 1)
            {
                AudioController.Instance.PlaySound("UpLeaderboard_Top_02", 1.0f, false, 0.1f, 0f, 1f, false, false, 0.2f);
            }
            else if (panelPos == 0 && targetPos == 0)
            {
                AudioController.Instance.PlaySound("UpLeaderboard_Top_01", 1.0f, false, 0.1f, 0f, 1f, false, false, 0.2f);
            }
        }  
        scroller.vertical = true;
    }

    /// <summary>
    /// panel1 is the climbing panel and panel2 the one it passes. Both move from their current y to
    /// the recorded slot y over duration seconds of Time.time, with t clamped so the last frame
    /// lands exactly on the slot.
    /// </summary>
    private IEnumerator LerpPanels(int panel1Index, int pos1Index, int panel2Index, int pos2Index, float duration) {
        RectTransform panel1 = _panels[panel1Index];
        RectTransform panel2 = _panels[panel2Index];
        PersonPanel person1 = _people[panel1Index];
        PersonPanel person2 = _people[panel2Index];
        float startTime = Time.time;
        float p1StartY = panel1.anchoredPosition.y;
        float p2StartY = panel2.anchoredPosition.y;
        float p1EndY = _panelPositions[pos1Index];
        float p2EndY = _panelPositions[pos2Index];
        float t = 0;
        person1.SetPlaceAnimated(pos1Index, duration);
        person2.SetPlaceAnimated(pos2Index, duration);
        float normScroll1 = NormalisedPos(pos1Index);
        float normScroll2 = NormalisedPos(pos2Index);
        while (t < 1) {
            t = (Time.time - startTime) / duration;
            t = Mathf.Clamp01(t);
            Vector2 p1Pos = panel1.anchoredPosition;
            p1Pos.y = Mathf.Lerp(p1StartY, p1EndY, t);
            panel1.anchoredPosition = p1Pos;
            // The view scrolls from panel2's destination slot to panel1's, following the climber;
            // only the passed panel is scaled.
            scroller.normalizedPosition = new Vector2(0, Mathf.Lerp(normScroll2, normScroll1, t));
            Vector2 p2Pos = panel2.anchoredPosition;
            p2Pos.y = Mathf.Lerp(p2StartY, p2EndY, t);
            panel2.anchoredPosition = p2Pos;
            panel2.localScale = Vector3.one * scaleCurve.Evaluate(t);
            yield return null;
        }
    }
}
