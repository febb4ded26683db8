/*
 * Static hub for one match-three session: it loads a level prefab by resource name, spawns a fresh
 * payload instance from Resources, and keeps the current profile, resource name and index that the
 * other methods read. Win, lose, out-of-moves, out-of-time, burner and quit calls turn game
 * results into progression updates, analytics events and popups. The _reportingLoss flag stops a
 * loss from being reported twice until extra moves, time or burners clear it. _attempts counts the
 * losses reported since the last level load and is passed into each LosePopup. The remaining
 * methods pick localized objective and result strings from the profile's target and limitation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MatchMediator 
{
    #region Pass-through Events
    /// <summary>
    /// Handlers run before CurrentLevelIndex is updated, so during the event it still holds the
    /// value from before the load; LoadLevelResource then sets it to -1, and LoadLevel overwrites
    /// that afterwards.
    /// </summary>
    public static event Action OnLevelLoaded;
    #endregion

    #region Static Parameters
    #endregion

    #region Static Properties
    public static LevelProfile CurrentProfile { get; private set; }
    /// <summary>
    /// Only one payload is kept; LoadLevelResource destroys the previous instance before spawning
    /// the next.
    /// </summary>
    public static GameObject CurrentPayload { get; private set; } // Instance
    public static string CurrentLevelResource { get; private set; }
    /// <summary>
    /// -1 means the level was not loaded by index (a direct resource load or a failed load);
    /// progression and first-completion logic check for &gt;= 0.
    /// </summary>
    public static int CurrentLevelIndex { get; private set; }
    public static bool InputStop { get; set; }
    public static bool MoreMovesFromMSG { get; set; }
    #endregion

    #region Events
    public static event Action OnMatch;
    #endregion

    #region Static Methods
    /// <summary>
    /// Builds the resource name by appending the index, so 12 gives "Level12". LoadLevelResource
    /// sets CurrentLevelIndex to -1, so the real index has to be assigned after it returns. On
    /// failure the index is left at -1.
    /// </summary>
    public static bool LoadLevel(int levelIndex)
    {
        InputStop = false;
        bool success = LoadLevelResource("Level" + levelIndex);
        if (success)
        {
            CurrentLevelIndex = levelIndex;
            InputStop = false;
            return true;
        }
        else
        {
            CurrentLevelIndex = -1;
            return false;
        }
    }
    /// <summary>
    /// Returns false before touching any state if either the level prefab or the payload asset is
    /// missing, so the old payload and profile survive a failed load.
    /// </summary>
    public static bool LoadLevelResource(string resource)
    {
        LevelPrefab level = GetLevelPrefab(resource);
        if (level == null)
            return false;

        // Load Payload
        UnityEngine.Object payload = Resources.Load("MatchThree/MatchPayload");
        if (payload == null)
            return false;

        // Destroy old instance
        if (CurrentPayload != null)
        {
            // Unity defers Destroy to the end of the frame, so the old and new payload instances
            // briefly coexist.
            UnityEngine.Object.Destroy(CurrentPayload);
            CurrentPayload = null;
        }

        // Remember the profile
        CurrentProfile = level.profile;

        // Remember the level resource name because Unity will forget the reference GameObject.name if the actual level object gets destroyed, and we need to know what level we were playing.
        CurrentLevelResource = resource;

        // Spawn out a new payload instance, including anything needed
        SpawnMatchPayload(payload);

        // Publish event for level load
        if (OnLevelLoaded != null)
            OnLevelLoaded();

        // Direct resource loads therefore count as unindexed; only LoadLevel restores a real index
        // after this returns.
        CurrentLevelIndex = -1;
        InputStop = false;

        // Each freshly loaded level starts with zero attempts and loss reporting re-armed.
        _attempts = 0;
        _reportingLoss = false;

        return true;
    }
    public static LevelPrefab GetLevelPrefab(int index)
    {
        return GetLevelPrefab("Level" + index);
    }
    /// <summary>
    /// Returns null when the asset library has no entry for the name or when the loaded object
    /// lacks a LevelPrefab component.
    /// </summary>
    private static LevelPrefab GetLevelPrefab(string resource)
    {
        if (LANTAVAN.AssetLibrary.AssetLibraryAssistant.AssetExists(resource))
        {
            GameObject levelObject = LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>(resource);
            LevelPrefab level = levelObject.GetComponent<LevelPrefab>();
            if (level == null)
                return null;
            return level;
        }
        else
            return null;
    }
    /// <summary>
    /// Chooses the next score to beat from the user's stars on the level. With 0 stars the target
    /// is the first-star score paired with 1, with 1 star the second-star score with 2, and with 2
    /// stars the third-star score with 3. At 3 stars the target becomes the user's own recorded
    /// score, paired with the primary network user id. Any other count falls back to the first
    /// star.
    /// </summary>
    public static LevelTarget TargetScore(LevelProfile profile, int level)
    {
        // Follow the star count to determine layer
        switch (LANTAVAN.Server.GameStateAssistant.RetrieveUserStarCount(level))
        {
            case 0: return new LevelTarget(profile.firstStarScore, 1);
            case 1: return new LevelTarget(profile.secondStarScore, 2);
            case 2: return new LevelTarget(profile.thirdStarScore, 3);
            case 3: return new LevelTarget(LANTAVAN.Server.GameStateAssistant.RetrieveUserScore(level), SocialModule.SocialMediator.PrimaryNetwork.UserId);
            default: return new LevelTarget(profile.firstStarScore, 1);
        }
    }
    /// <summary>
    /// True for every LEVELS_PER_REGION-th level counting from one; if that constant were 10,
    /// indices 9 and 19 would qualify. Returns false while CurrentLevelIndex is -1.
    /// </summary>
    public static bool IsQuestLevel()
    {
        return (CurrentLevelIndex >= 0 && (CurrentLevelIndex + 1) % LANTAVAN.Server.Constants.LEVELS_PER_REGION == 0);
    }
    /// <summary>
    /// Same rule for any index but without the non-negative check, so -1 gives 0 % n == 0 and
    /// returns true.
    /// </summary>
    public static bool IsQuestLevel(int index)
    {
        return ((index + 1) % LANTAVAN.Server.Constants.LEVELS_PER_REGION == 0);
    }
    /// <summary>
    /// Sums the session's per-target sugar drop counts; returns 0 when there is no session or no
    /// count array.
    /// </summary>
    public static int DroppablesRemaining()
    {
        if (SessionAssistant.main == null)
            return 0;
        if (SessionAssistant.main.targetSugarDropsCount == null)
            return 0;
        int total = 0;
        for (int i = 0; i < SessionAssistant.main.targetSugarDropsCount.Length; i++)
            total += SessionAssistant.main.targetSugarDropsCount[i];

        return total;
    }
    /// <summary>
    /// Renaming replaces the "(Clone)" suffix Unity adds on Instantiate. If the instantiated object
    /// is not a GameObject, the cast leaves CurrentPayload null.
    /// </summary>
    private static void SpawnMatchPayload(UnityEngine.Object load)
    {
        if (load == null)
            return;

        CurrentPayload = UnityEngine.Object.Instantiate(load) as GameObject;

        if (CurrentPayload == null)
            return;
        CurrentPayload.name = "MatchThree";
    }
    /// <summary>
    /// Set when a loss popup is shown, so repeated out-of-moves, out-of-time or burner calls are
    /// ignored. It is cleared by a level load and by AddMoreMoves, AddMoreTime and AddBurners.
    /// </summary>
    private static bool _reportingLoss = false;
    /// <summary>
    /// Losses reported since the last level load; each LosePopup receives the value from before its
    /// own increment.
    /// </summary>
    private static int _attempts = 0;
    /// <summary>
    /// Adds a life, counts stars, records progress and then spawns popups, so CurrentProfile must
    /// be loaded. Each threshold is checked independently: with thresholds 1000/2000/3000, a score
    /// of 2500 gives newStars = 2.
    /// </summary>
    public static void WinLevel(int score)
    {
        LifeTracker.Instance.AddLife(1);
        // Calculate stars
        int newStars = 0;
        if (score >= CurrentProfile.firstStarScore)
            newStars++;
        if (score >= CurrentProfile.secondStarScore)
            newStars++;
        if (score >= CurrentProfile.thirdStarScore)
            newStars++;

        // Notify model
        int previousStars = 0;
        if (CurrentLevelIndex >= 0)
        {
            // previousStars has to be read before CompleteLevel records the new result; otherwise
            // a first clear would look like a replay.
            previousStars = Mediators.ProgressionMediator.GetLevelStars(CurrentLevelIndex);
            Mediators.ProgressionMediator.CompleteLevel(CurrentLevelIndex, score, newStars);
        }

        // Check for post game tutorial
        Mediators.Tutorial.TutorialMediator.CheckForStep(Mediators.Tutorial.GamePosition.PostGame);

        // FIRING COMPLETE COMPARISON EVENT
        bool isFirstComplete = (CurrentLevelIndex >= 0 && previousStars == 0);
        // A win counts as a first completion only when the level was loaded by index and had zero
        // stars before this win, so unindexed loads always take the replay branch.
        if (isFirstComplete == true)
        {
            // Every tenth level by one-based count (indices 9, 19, …) also sends a comparison
            // event whose value is PatronQueue.Level, using a fixed divisor of 10.
            AnalyticsMediator.FireLevelComplete(CurrentLevelIndex, score);
            // Add unique additional analytics for queue progression, specifically for placement during rewards.
            if ((CurrentLevelIndex + 1) % 10 == 0)
                AnalyticsMediator.FireEvent("Restaurant:LevelComparison:Puzzle Level " + (CurrentLevelIndex + 1), (float)PatronQueue.Level);
        }
        else
        {
            AnalyticsMediator.FireLevelReplayed(CurrentLevelIndex, score);
        }

        // Check for easter egg pop-up
        if (CurrentProfile.isHardLevel == true)
        {
            // Hard levels spawn an extra illustrated popup before the others.
            UserInterface.System.PopupMachine.Spawn(new IlllustratedPopup(true));
        }

        // After more than 14 completed levels, the leaderboard popup is spawned first. The reward
        // check and the win popup follow in the same order in both branches.
        if (Mediators.ProgressionMediator.GetCompletedLevels() > 14f)
        {
            UserInterface.System.PopupMachine.Spawn(new LevelLeaderboardPopup(CurrentLevelIndex));
            if (isFirstComplete)
                CheckSpawnRewardPopup();
            UserInterface.System.PopupMachine.Spawn(new WinPopup(newStars, score, previousStars));
        }
        else
        {
            if (isFirstComplete)
                CheckSpawnRewardPopup();
            UserInterface.System.PopupMachine.Spawn(new WinPopup(newStars, score, previousStars));
        }
    }
    /// <summary>
    /// Runs only on a first completion and calls ChapterComplete for the last level of a region,
    /// using the same rule as IsQuestLevel.
    /// </summary>
    private static void CheckSpawnRewardPopup()
    {
        // Restaurant Reward.
        if (((CurrentLevelIndex + 1) % LANTAVAN.Server.Constants.LEVELS_PER_REGION) == 0)
        {
            ChapterMediator.ChapterComplete();
        }
    }
    /// <summary>
    /// A quit sends Level:Quit instead of a failure event. A burner loss also logs its own event
    /// and waits for the session's burner explosion callback before spawning the popups. Either
    /// way, the strip popup comes before the final popup.
    /// </summary>
    public static void LoseLevel(bool isFromQuit = false, bool isFromBurner = false)
    {
        if (isFromQuit == false)
        {
            AnalyticsMediator.FireLevelFailed(CurrentLevelIndex);
        }
        else
        {
            AnalyticsMediator.FireDiscreteEvent("Level:Quit", CurrentLevelIndex);
        }

        if (isFromBurner == true)
        {
            AnalyticsMediator.FireDiscreteEvent("Level:BurnerLose", CurrentLevelIndex);
            SessionAssistant.main.ExplodeBurnersThen(() =>
            {
                UserInterface.System.PopupMachine.Spawn(new WinStripPopup(true, false, true, isFromQuit, isFromBurner));
                UserInterface.System.PopupMachine.Spawn(new LoseFinalPopup(isFromQuit, isFromBurner));
            });
        }
        else
        {
            UserInterface.System.PopupMachine.Spawn(new WinStripPopup(true, false, true, isFromQuit, isFromBurner));
            UserInterface.System.PopupMachine.Spawn(new LoseFinalPopup(isFromQuit, isFromBurner));
        }
    }
    /// <summary>
    /// Before the first move, the player returns to the landing state and gains one life. After it,
    /// a quit-flagged LosePopup with the current attempt count is shown. Non-move levels always
    /// report a first move, so they always get the popup.
    /// </summary>
    public static void QuitLevel()
    {
        if (!IsFirstMoveMade())
        {
            UserInterface.System.StateMachine.LoadNewState(new UserInterface.States.LandingState());

            LifeTracker.Instance.AddLife(1);
        }
        else
        {
            UserInterface.System.PopupMachine.Spawn(new LosePopup(_attempts, true, false), true);
        }
    }
    /// <summary>
    /// Guarded by _reportingLoss, so only the first call after a load or a continue shows a popup.
    /// The popup receives the count before the increment, so the first loss passes 0.
    /// </summary>
    public static void OutOfMoves()
    {
        if (_reportingLoss)
            return;

        AnalyticsMediator.FireDiscreteEvent("Level:OutOfMoves", CurrentLevelIndex);
        UserInterface.System.PopupMachine.Spawn(new LosePopup(_attempts, false, false));
        _attempts++;
        _reportingLoss = true;
    }
    /// <summary>
    /// Same guard and counting as OutOfMoves, except the popup is spawned before the analytics
    /// event.
    /// </summary>
    public static void OutOfTime()
    {
        if (_reportingLoss)
            return;

        UserInterface.System.PopupMachine.Spawn(new LosePopup(_attempts, false, false));
        AnalyticsMediator.FireDiscreteEvent("Level:OutOfTime", CurrentLevelIndex);
        _attempts++;
        _reportingLoss = true;
    }
    /// <summary>
    /// Passes the burner flag to the popup; the guard and counter work as in the other loss paths.
    /// </summary>
    public static void LoseFromBurner()
    {
        if (_reportingLoss)
            return;

        AnalyticsMediator.FireDiscreteEvent("Level:OutOfBurnerMoves", CurrentLevelIndex);
        UserInterface.System.PopupMachine.Spawn(new LosePopup(_attempts, false, true));
        _reportingLoss = true;
        _attempts++;
    }
    /// <summary>
    /// Continuing with extra moves re-arms loss reporting, so running out again shows a new popup.
    /// </summary>
    public static void AddMoreMoves(int amount)
    {
        SessionAssistant.main.AddExtraMoves(amount);
        _reportingLoss = false;
    }
    public static void AddMoreTime(int amount)
    {
        SessionAssistant.main.AddExtraTime(amount, false);
        _reportingLoss = false;
    }
    /// <summary>
    /// Also clears the static BurnerChip.lossReported flag alongside _reportingLoss.
    /// </summary>
    public static void AddBurners(int amount)
    {
        SessionAssistant.main.AddBurners(amount);
        BurnerChip.lossReported = false;
        _reportingLoss = false;
    }
    /// <summary>
    /// Reads CurrentProfile first, so a level must be loaded. Time-limited levels and a missing
    /// session report true, so only move-limited levels with a live session can return false.
    /// </summary>
    public static bool IsFirstMoveMade()
    {
        if (CurrentProfile.limitation != Limitation.Moves)
            return true;
        if (SessionAssistant.main == null)
            return true;
        return SessionAssistant.main.FirstMove;
    }
    #endregion
    #region Mediation
    /// <summary>
    /// Notifies OnMatch subscribers, then removes any tutorial darkener.
    /// </summary>
    public static void Matched()
    {
        if (OnMatch != null)
            OnMatch();

        TutorialDarkener.Remove();
    }
    #endregion
    #region Text Retrieval
    public static string GetObjectiveText()
    {
        return GetObjectiveText(CurrentProfile);
    }
    /// <summary>
    /// Time-limited levels format the duration where move levels format the move count. Score
    /// targets also pass firstStarScore as the second argument. Unlisted targets use the generic
    /// keys.
    /// </summary>
    public static string GetObjectiveText(LevelProfile profile)
    {
        bool isTime = (profile.limitation == Limitation.Time);

        switch (profile.target)
        {
            case FieldTarget.Score:
            case FieldTarget.TutorialScore:
                return (isTime) ? string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("levelObjScoreTime"), profile.duraction, profile.firstStarScore) : string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("levelObjScore"), profile.moveCount, profile.firstStarScore);
            case FieldTarget.Jelly:
                return (isTime) ? string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("levelObjJellyTime"), profile.duraction) : string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("levelObjJelly"), profile.moveCount);
            case FieldTarget.Block:
                return (isTime) ? string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("levelObjIceTime"), profile.duraction) : string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("levelObjIce"), profile.moveCount);
            case FieldTarget.Color:
                return (isTime) ? string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("levelObjCollectTime"), profile.duraction) : string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("levelObjCollect"), profile.moveCount);
            case FieldTarget.SugarDrop:
                return (isTime) ? string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("levelObjDropTime"), profile.duraction) : string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("levelObjDrop"), profile.moveCount);
            case FieldTarget.BombFire:
                return (isTime) ? string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("levelObjBombTime"), profile.duraction) : string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("levelObjBomb"), profile.moveCount);
            default:
                return (isTime) ? string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("levelObjGenericTime"), profile.duraction) : string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("levelObjGeneric"), profile.moveCount);
        }
    }
    /// <summary>
    /// Reads CurrentProfile; unlisted targets fall back to the generic key.
    /// </summary>
    public static string GetObjectiveComplete()
    {
        switch (CurrentProfile.target)
        {
            case FieldTarget.Score:
            case FieldTarget.TutorialScore:
                return LANTAVAN.Localization.LocalizationMediator.Localize("finaleScore");
            case FieldTarget.Jelly:
                return LANTAVAN.Localization.LocalizationMediator.Localize("finaleJelly");
            case FieldTarget.Block:
                return LANTAVAN.Localization.LocalizationMediator.Localize("finaleIce");
            case FieldTarget.Color:
                return LANTAVAN.Localization.LocalizationMediator.Localize("finaleCollect");
            case FieldTarget.SugarDrop:
                return LANTAVAN.Localization.LocalizationMediator.Localize("finaleDrop");
            case FieldTarget.BombFire:
                return LANTAVAN.Localization.LocalizationMediator.Localize("finaleBomb");
            default:
                return LANTAVAN.Localization.LocalizationMediator.Localize("finaleGeneric");
        }
    }
    /// <summary>
    /// Only the score targets and the default branch format the score into the text; the others
    /// return fixed strings.
    /// </summary>
    public static string GetShortObjectiveText(FieldTarget target, int score)
    {
        switch (target)
        {
            case FieldTarget.Score:
            case FieldTarget.TutorialScore:
                return string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("shortObjScore"), score);
            case FieldTarget.Jelly:
                return LANTAVAN.Localization.LocalizationMediator.Localize("shortObjJelly");
            case FieldTarget.Block:
                return LANTAVAN.Localization.LocalizationMediator.Localize("shortObjIce");
            case FieldTarget.Color:
                return LANTAVAN.Localization.LocalizationMediator.Localize("shortObjCollect");
            case FieldTarget.SugarDrop:
                return LANTAVAN.Localization.LocalizationMediator.Localize("shortObjDrop");
            case FieldTarget.BombFire:
                return LANTAVAN.Localization.LocalizationMediator.Localize("shortObjBomb");
            default:
                return string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("shortObjScore"), score);
        }
    }
    /// <summary>
    /// The score defaults to 0 and is formatted only for score targets and the default branch.
    /// </summary>
    public static string GetLoseObjectiveText(FieldTarget target, int score = 0)
    {
        switch (target)
        {
            case FieldTarget.Score:
            case FieldTarget.TutorialScore:
                return string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("loseInfoScore"), score);
            case FieldTarget.Jelly:
                return LANTAVAN.Localization.LocalizationMediator.Localize("loseInfoJelly");
            case FieldTarget.Block:
                return LANTAVAN.Localization.LocalizationMediator.Localize("loseInfoIce");
            case FieldTarget.Color:
                return LANTAVAN.Localization.LocalizationMediator.Localize("loseInfoCollect");
            case FieldTarget.SugarDrop:
                return LANTAVAN.Localization.LocalizationMediator.Localize("loseInfoDrop");
            case FieldTarget.BombFire:
                return LANTAVAN.Localization.LocalizationMediator.Localize("loseInfoBomb");
            default:
                return string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("loseInfoScore"), score);
        }
    }
    /// <summary>
    /// Score targets fall through to the default, where Time levels get loseFinalTime and every
    /// other limitation gets loseFinalMoves.
    /// </summary>
    public static string GetLoseInfoText(FieldTarget target, Limitation limitation)
    {
        switch (target)
        {
            case FieldTarget.Jelly:
                return LANTAVAN.Localization.LocalizationMediator.Localize("loseFinalJelly");
            case FieldTarget.Block:
                return LANTAVAN.Localization.LocalizationMediator.Localize("loseFinalIce");
            case FieldTarget.Color:
                return LANTAVAN.Localization.LocalizationMediator.Localize("loseFinalCollect");
            case FieldTarget.SugarDrop:
                return LANTAVAN.Localization.LocalizationMediator.Localize("loseFinalDrop");
            case FieldTarget.BombFire:
                return LANTAVAN.Localization.LocalizationMediator.Localize("loseFinalBomb");
            default:
                return LANTAVAN.Localization.LocalizationMediator.Localize((limitation == Limitation.Time) ? "loseFinalTime" : "loseFinalMoves");
        }
    }
    #endregion
}
