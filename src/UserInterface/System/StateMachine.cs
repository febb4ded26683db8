/*
 * Static state machine that queues state changes and runs them one at a time. A change ends the
 * current state, installs the new one and loads its scene if it has one. It then waits for
 * InitState's callback before BeginState, the notifications and the caller's callback. Fade and
 * Load changes first fade the screen in and do the switch when that fade completes. The fade out
 * happens only once the queue is empty, so consecutive changes stay behind one fade. A non-null
 * CurrentChange holds later requests in the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UserInterface.System
{
    public static class StateMachine
    {
        private static IState _state;

        private static readonly Queue<ChangeData> _stateBuffer = new Queue<ChangeData>();

        public delegate void StateHandler(IState state);
        public static event StateHandler OnStateEnding;
        public static event StateHandler OnStateChanged;

        private class ChangeData
        {
            public readonly IState state;
            public readonly Action callback;
            public readonly ChangeType type;

            public ChangeData(IState newState, Action newCallback, ChangeType newType)
            {
                state = newState;
                callback = newCallback;
                type = newType;
            }
        }

        private enum ChangeType
        {
            Instant,
            Fade,
            Load
        }

        private static Queue<ChangeData> StateBuffer { get { return _stateBuffer; } }

        private static ChangeData CurrentChange { get; set; }

        public static IState State
        {
            get
            {
                return _state;
            }
            // Assigning State does not switch at once; it queues an instant change, so the getter
            // returns the old state until that change is processed.
            set
            {
                NewState(value);
            }
        }

        //Interface Functions

        private static void AddStateChange(ChangeData newChangeData)
        {
            StateBuffer.Enqueue(newChangeData);

            // Starts processing immediately when idle, so a change can finish before this returns
            // if the new state initializes synchronously.
            CheckQueue();
        }

        private static void AddStateChange(IState state, Action callback, ChangeType type)
        {
            AddStateChange(new ChangeData(state, callback, type));
        }

        private static void EndCurrentState()
        {
            if (_state == null)
            {
                return;
            }

            if (OnStateEnding != null)
            {
                OnStateEnding(_state);
            }

            _state.EndState();
        }

        public static void Escape()
        {
            if (FadeManager.IsFadeActive)
            {
                return;
            }

            // Requires a state already installed by a completed change.
            State.Escape();
        }

        public static void NewState(IState newState, Action callback = null)
        {
            AddStateChange(newState, callback, ChangeType.Instant);
        }

        public static void LoadNewState(IState newState)
        {
            AddStateChange(newState, null, ChangeType.Load);
        }

        public static void FadeNewState(IState newState)
        {
            AddStateChange(newState, null, ChangeType.Fade);
        }

        //Routines

        private static void CheckQueue()
        {
            // A change in progress blocks the next one until StateChangePostSwitch clears
            // CurrentChange and calls back here.
            if (CurrentChange != null)
            {
                return;
            }

            if (StateBuffer.Count <= 0)
            {
                return;
            }

            CurrentChange = StateBuffer.Dequeue();

            ProcessChange();
        }

        private static void ProcessChange()
        {
            if (CurrentChange == null)
            {
                Debug.LogError("Attempted to process state change when no current change is available!");
                return;
            }

            switch (CurrentChange.type)
            {
                // Load and Fade differ only in which prefab covers the screen.
                case ChangeType.Load:
                    ProcessFadeChange(false);
                    break;

                case ChangeType.Fade:
                    ProcessFadeChange();
                    break;

                case ChangeType.Instant:
                    ProcessInstantChange();
                    break;

                default:
                    Debug.LogError("State change does not have a valid type!");
                    break;
            }
        }

        private static void ProcessInstantChange()
        {
            //End old state
            EndCurrentState();

            //Begin new state
            _state = CurrentChange.state;

            // A null SceneToLoad keeps the current scene; otherwise the rest of the switch runs in
            // the loader's callback once the scene is in place.
            if (_state.SceneToLoad != null)
            {
                SceneLoader.ChangeScene(_state.SceneToLoad, StateChangePostSwitch);
            }
            else
            {
                StateChangePostSwitch();
            }
        }

        private static void ProcessFadeChange(bool onlyFade = true)
        {
            // If an earlier change left the screen covered, no new fade is started and the switch
            // happens at once.
            if (!FadeManager.IsFaded)
            {
                if (onlyFade)
                {
                    FadeManager.UseFadePrefab();
                }
                else
                {
                    FadeManager.UseLoadPrefab();
                }

                Action callback = ProcessInstantChange;

                FadeManager.StartFade(true, UiDepth.Foreground, callback);
            }
            else
            {
                ProcessInstantChange();
            }
              
        }

        private static void StateChangePostSwitch()
        {
            // Runs after the old state ended and after any scene load, before the new state
            // initializes.
            Resources.UnloadUnusedAssets();
            GC.Collect();

            _state.InitState(() =>
            { 
                _state.BeginState();

                //Notify that the change occurred
                if (OnStateChanged != null)
                {
                    OnStateChanged(_state);
                }

                if (CurrentChange.callback != null)
                {
                    CurrentChange.callback();
                }

                // Cleared only after the callbacks, so changes they request wait in the queue
                // instead of running inside this one.
                CurrentChange = null;

                // Fades out only when nothing else is queued; e.g. two fade changes queued back to
                // back give one fade in, two switches, and one fade out.
                if (FadeManager.IsFaded && StateBuffer.Count <= 0)
                {
                    // Checking the queue after the fade out picks up changes requested during it.
                    Action callback = CheckQueue;
                    FadeManager.StartFade(false, UiDepth.Foreground, callback);
                }
                else
                {
                    CheckQueue();
                }
            });
        }
    }
}
