namespace LANTAVAN.Server
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Responsible for triggering thread based events (Async Parse calls) on main thread
    /// </summary>
    public class ThreadManager : MonoBehaviour
    {
        /// <summary>
        /// Actions that are to fire on thread
        /// </summary>
        private readonly List<Action> _actions = new List<Action>();

        /// <summary>
        /// Gets or sets a reference of this component
        /// </summary>
        private static ThreadManager Instance { get; set; }

        /// <summary>
        /// Initializes a new instance of the component
        /// </summary>
        public static void Init()
        {
            // A repeat call keeps the first dispatcher, so actions are never split across two
            // lists.
            if (Instance != null)
            {
                return;
            }

            // Instantiate new object instance of this component
            var threadHandler = new GameObject("ThreadManager");
            Instance = threadHandler.AddComponent<ThreadManager>();

            // Don't destroy this instance
            DontDestroyOnLoad(Instance);
        }

        /// <summary>
        /// Adds a passed action to the action list
        /// </summary>
        /// <param name="action">The action to push to main thread</param>
        public static void SendToMainThread(Action action)
        {
            // Throws if Init has not run yet, because Instance is null until then. Worker threads add while the main thread runs the list.
            lock (Instance._actions) Instance._actions.Add(action);
        }

        /// <summary>
        /// Called once per frame
        /// </summary>
        private void Update()
        {
            // If there's no work to do, just exit
            if (_actions.Count <= 0)
            {
                // This early return skips the loop on the usual frame where nothing is queued.
                return;
            }

            // Loop through the actions
            lock (_actions)
            for (var i = 0; i < _actions.Count; i++)
            {
                // Call
                if (_actions[i] != null)
                {
                    // Each action runs inside Update, so it executes on Unity's main thread.
                    _actions[i]();
                }

                // Remove the action, and read the next one from the index it moves to
                _actions.RemoveAt(i--);
            }
        }
    }
}
