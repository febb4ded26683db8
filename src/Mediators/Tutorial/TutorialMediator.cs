using System;
using System.Collections.Generic;
using LANTAVAN.Server;
using UnityEngine;

namespace Mediators.Tutorial
{
    /// <summary>
    /// Runs the sets of TutorialData. The linear sets are taken one after another: the player's
    /// GameState.TutorialIndex counts those cleared, and their names are the cleared checkpoints.
    /// Every non-linear set runs on its own and is marked in GameState.NonLinTutesComplete by its
    /// index. CheckForStep fires, in each set that is still open, the first step after those
    /// already fired that belongs to the position and is ready; each step fires once, and a set is
    /// cleared when its last step has fired. How far a set has got is kept for this run only.
    /// </summary>
    public static class TutorialMediator
    {
        /// <summary>
        /// Turns every tutorial off: no step fires and every checkpoint counts as cleared.
        /// </summary>
        public static bool SkipTutorial;

        /// <summary>
        /// Raised when the player skips the set on screen, so its tips close.
        /// </summary>
        public static event Action OnTutorialSkip;

        private static int _linearStep;

        private static readonly Dictionary<int, int> _nonLinearSteps = new Dictionary<int, int>();

        /// <summary>
        /// The set whose step fired last; the skip button acts on it.
        /// </summary>
        private static TutorialSet _activeSet;

        private static bool _hooked;

        /// <summary>
        /// The session and swap whose first match last checked the in-level steps.
        /// </summary>
        private static SessionAssistant _matchedSession;

        private static int _matchedSwap;

        private static bool HasUser
        {
            get { return UserAssistant.User != null && UserAssistant.User.GameState != null; }
        }

        /// <summary>
        /// The checkpoints the player is past. A checkpoint is the name of a linear set: it is
        /// cleared once TutorialIndex has passed that set. A name that no linear set holds
        /// ("restaurant", "celeb", "notification": sets this TutorialData no longer has) has
        /// nothing left to teach, so it counts as cleared.
        /// </summary>
        public static CheckPoints CheckPointsCleared
        {
            get { return new CheckPoints(); }
        }

        public class CheckPoints
        {
            public bool Contains(string checkpoint)
            {
                if (SkipTutorial)
                {
                    return true;
                }
                int index = TutorialData.LinearSets.FindIndex(s => s.Name == checkpoint);
                if (index < 0)
                {
                    return true;
                }
                return HasUser && index < GameStateAssistant.TutorialIndex;
            }
        }

        public static bool IsNonLinTuteComplete(int tutorialSet)
        {
            return HasUser && GameStateAssistant.IsNonLinTuteComplete(tutorialSet);
        }

        /// <summary>
        /// Fires the steps due at this position; true when at least one fired.
        /// </summary>
        public static bool CheckForStep(GamePosition position)
        {
            if (SkipTutorial || !HasUser)
            {
                return false;
            }

            if (!_hooked)
            {
                // Steps placed in a running level wait for the player's next match; the matches
                // that one swap sets off (its cascade) count once.
                MatchMediator.OnMatch += delegate
                {
                    SessionAssistant session = SessionAssistant.main;
                    if (session != null && session == _matchedSession && session.swapEvent == _matchedSwap)
                    {
                        return;
                    }
                    _matchedSession = session;
                    _matchedSwap = session != null ? session.swapEvent : -1;
                    CheckForStep(GamePosition.InGame);
                };
                _hooked = true;
            }

            bool fired = CheckLinear(position);

            for (int i = 0; i < TutorialData.NonLinearSets.Count; i++)
            {
                if (GameStateAssistant.IsNonLinTuteComplete(i))
                {
                    continue;
                }

                TutorialSet set = TutorialData.NonLinearSets[i];
                int start;
                _nonLinearSteps.TryGetValue(i, out start);
                int step = FindStep(set, start, position);
                if (step < 0)
                {
                    continue;
                }

                _nonLinearSteps[i] = step + 1;
                bool complete = step + 1 >= set.Steps.Count;
                if (complete)
                {
                    GameStateAssistant.SetNonLinTuteComplete(i);
                    UserAssistant.Save();
                }
                Fire(set, step, complete);
                fired = true;
            }

            return fired;
        }

        private static bool CheckLinear(GamePosition position)
        {
            SkipPassedSets();

            int index = GameStateAssistant.TutorialIndex;
            if (index >= TutorialData.LinearSets.Count)
            {
                return false;
            }

            // A level left halfway through its tutorial starts that tutorial again.
            if (position == GamePosition.GameStart)
            {
                _linearStep = 0;
            }

            TutorialSet set = TutorialData.LinearSets[index];
            int step = FindStep(set, _linearStep, position);
            if (step < 0)
            {
                return false;
            }

            _linearStep = step + 1;
            bool complete = _linearStep >= set.Steps.Count;
            if (complete)
            {
                ClearLinearSet();
            }
            Fire(set, step, complete);
            return true;
        }

        /// <summary>
        /// A set tied to a level that the player has already completed can no longer run, so it is
        /// counted as cleared, and so is every set before it.
        /// </summary>
        private static void SkipPassedSets()
        {
            int completed = ProgressionMediator.GetCompletedLevels();
            int last = -1;
            for (int i = GameStateAssistant.TutorialIndex; i < TutorialData.LinearSets.Count; i++)
            {
                int level = TutorialData.LinearSets[i].Level;
                if (level >= 0 && completed > level)
                {
                    last = i;
                }
            }
            while (GameStateAssistant.TutorialIndex <= last)
            {
                TutorialSet set = TutorialData.LinearSets[GameStateAssistant.TutorialIndex];
                Debug.Log("TutorialMediator - level passed, clearing " + set.Name);
                ClearLinearSet();
                if (set.OnComplete != null)
                {
                    set.OnComplete();
                }
            }
        }

        private static void ClearLinearSet()
        {
            GameStateAssistant.TutorialIndex = GameStateAssistant.TutorialIndex + 1;
            _linearStep = 0;
            UserAssistant.Save();
        }

        private static int FindStep(TutorialSet set, int start, GamePosition position)
        {
            for (int i = start; i < set.Steps.Count; i++)
            {
                TutorialStep step = set.Steps[i];
                if ((step.GamePosition == position || step.GamePosition == GamePosition.Any)
                    && (step.IsReady == null || step.IsReady()))
                {
                    return i;
                }
            }
            return -1;
        }

        private static void Fire(TutorialSet set, int step, bool complete)
        {
            Debug.Log(string.Format("TutorialMediator - {0} step {1}{2}", set.Name, step, complete ? " (set cleared)" : string.Empty));
            _activeSet = set;
            if (set.Steps[step].action != null)
            {
                set.Steps[step].action();
            }
            if (complete && set.OnComplete != null)
            {
                set.OnComplete();
            }
        }

        /// <summary>
        /// Where the skip button of the set on screen goes; None when it has no skip button.
        /// </summary>
        public static ScreenPos SkipPosition
        {
            get { return (_activeSet == null || SkipTutorial || IsCleared(_activeSet)) ? ScreenPos.None : _activeSet.Position; }
        }

        private static bool IsCleared(TutorialSet set)
        {
            int linear = TutorialData.LinearSets.IndexOf(set);
            if (linear >= 0)
            {
                return linear < GameStateAssistant.TutorialIndex;
            }
            return GameStateAssistant.IsNonLinTuteComplete(TutorialData.NonLinearSets.IndexOf(set));
        }

        /// <summary>
        /// Skips the set on screen: it counts as cleared, its tips close and its OnRemove runs.
        /// </summary>
        public static void SkipActiveSet()
        {
            TutorialSet set = _activeSet;
            _activeSet = null;
            if (set == null)
            {
                return;
            }

            Debug.Log("TutorialMediator - skipped " + set.Name);
            int linear = TutorialData.LinearSets.IndexOf(set);
            int nonLinear = TutorialData.NonLinearSets.IndexOf(set);
            if (linear >= 0 && linear == GameStateAssistant.TutorialIndex)
            {
                ClearLinearSet();
            }
            else if (nonLinear >= 0 && !GameStateAssistant.IsNonLinTuteComplete(nonLinear))
            {
                GameStateAssistant.SetNonLinTuteComplete(nonLinear);
                UserAssistant.Save();
            }

            TutorialDarkener.Remove();
            ControlAssistant.LockGameControl = false;
            if (OnTutorialSkip != null)
            {
                OnTutorialSkip();
            }
            if (set.OnRemove != null)
            {
                set.OnRemove();
            }
        }

        /// <summary>
        /// Another user's data has been loaded: what this run knew of set progress is dropped.
        /// </summary>
        public static void Reset()
        {
            _linearStep = 0;
            _nonLinearSteps.Clear();
            _activeSet = null;
            TutorialSkipButton.Remove();
        }

        /// <summary>
        /// Players from the old tutorial cleared a linear set per booster ("spatula", "pot", ...);
        /// the non-linear unlock set of each of those boosters ("spatulaUnlock", ...) is marked
        /// complete, so its unlock is not shown again.
        /// </summary>
        public static void TransferOldTutorialBoosters()
        {
            CheckPoints cleared = CheckPointsCleared;
            for (int i = 0; i < TutorialData.NonLinearSets.Count; i++)
            {
                string name = TutorialData.NonLinearSets[i].Name;
                if (!name.EndsWith("Unlock") || GameStateAssistant.IsNonLinTuteComplete(i))
                {
                    continue;
                }
                string booster = name.Substring(0, name.Length - "Unlock".Length);
                if (TutorialData.LinearSets.Exists(s => s.Name == booster) && cleared.Contains(booster))
                {
                    Debug.Log("TutorialMediator - transferred " + name);
                    GameStateAssistant.SetNonLinTuteComplete(i);
                }
            }
            UserAssistant.Save();
        }
    }
}
