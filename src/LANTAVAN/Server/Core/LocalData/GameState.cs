/*
 * Local copy of a player's game progress, built from the server GameState. The constructor copies
 * counters and list-valued progress, gathers the restaurant fields into a nested Restaurant, and
 * deserializes an event-progress string into a dictionary. Lists become new lists, or empty ones
 * when the server sends null. Bad event data falls back to an empty dictionary. Lives and
 * TutorialIndex set the IsChanged flag inherited from LocalObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LANTAVAN.Server.Core.ServerData;
using ServerGameState = LANTAVAN.Server.Core.ServerData.GameState;

namespace LANTAVAN.Server.Core.LocalData
{
    [Serializable]
    public class GameState : LocalObject
    {
        #region Fields

        [SerializeField]
        private int _lives = 0;
        [SerializeField]
        private int _tutorialIndex = 0;
        [SerializeField]
        private Restaurant _restaurantData = null;
        /// <summary>
        /// Not marked SerializeField, so Unity's serializer leaves it out. The EventProgress getter
        /// creates an empty dictionary the first time it is read while null.
        /// </summary>
        private Dictionary<string,IntVector2> _eventProgress;

        #endregion

        #region SerializeFields

        /// <summary>
        /// Size and Value are backed by serialized fields. The three lists are auto-properties,
        /// which Unity's serializer does not store.
        /// </summary>
        [Serializable]
        public class Restaurant
        {
            [SerializeField]
            private int _size = 0;
            [SerializeField]
            private int _value = 0;

            public Restaurant() { }

            /// <summary>
            /// Stores the given lists by reference without copying, so the caller's lists are
            /// shared with this Restaurant.
            /// </summary>
            public Restaurant(int rSize, int rValue, List<string> rConfig, List<int> rCelebs, List<int> rToots )
            {
                Size = rSize;
                Value = rValue;
                Configuration = rConfig;
                CelebritiesVisited = rCelebs;
                TootsShown = rToots;
            }

            public int Size
            {
              get { return _size; }
              set { _size = value; }
            }

            public int Value
            {
              get { return _value; }
              set { _value = value; }
            }

            public List<string> Configuration { get; set; }

            public List<int> CelebritiesVisited { get; set; }

            public List<int> TootsShown { get; set; }
        }

        #endregion

        #region Constructors

        public GameState(){}

        public GameState(ServerGameState serverObject)
        {
            Translate(serverObject);
            // The fallback list is empty: the argument only reserves capacity for one entry per
            // BoosterType value. For example, four enum values give Capacity 4 but Count 0.
            Boosters = (serverObject.Boosters != null)
                ? new List<int>(serverObject.Boosters)
                : new List<int>(Enum.GetValues(typeof(BoosterType)).Length);

            // The Lives and TutorialIndex setters set IsChanged, so a newly converted GameState
            // already reports a change.
            Lives = serverObject.Lives;
            TutorialIndex = serverObject.TutorialIndex;

            Scores = (serverObject.Scores != null)
                ? new List<int>(serverObject.Scores)
                : new List<int>();

            Stars = (serverObject.Stars != null)
                ? new List<int>(serverObject.Stars)
                : new List<int>();

            NonLinTutesComplete = (serverObject.NonLinTutesComplete != null)
                ? new List<int>(serverObject.NonLinTutesComplete)
                : new List<int>();

            // A Restaurant is created only if none exists yet. All five of its values are then
            // overwritten from the server fields.
            if (RestaurantData == null)
            {
                RestaurantData = new Restaurant();
            }

            RestaurantData.Size = serverObject.RestaurantSize;
            RestaurantData.Value = serverObject.RestaurantValue;
            RestaurantData.Configuration = (serverObject.RestaurantConfiguration != null)
              ? new List<string>(serverObject.RestaurantConfiguration)
              : new List<string>();
                
            RestaurantData.CelebritiesVisited = (serverObject.CelebritiesVisited != null)
              ? new List<int>(serverObject.CelebritiesVisited)
              : new List<int>();

            RestaurantData.TootsShown = (serverObject.TootsShown != null)
              ? new List<int>(serverObject.TootsShown)
              : new List<int>();

            // A malformed EventProgress string is logged and replaced with an empty dictionary, so
            // bad event data does not stop construction.
            try
            {
            EventProgress = !string.IsNullOrEmpty(serverObject.EventProgress)
                ? Utilities.FileIO.Deserialize<Dictionary<string, IntVector2>>(serverObject.EventProgress)
                : new Dictionary<string,IntVector2>();
            }
            catch(Exception ex)
            {
        Debug.LogWarning("GameState() - Failed to deserialize EventData: " + ex.Message);
        EventProgress = new Dictionary<string, IntVector2>();
            }
        }

        #endregion


        public int Lives
        {
            get { return _lives; }
            set
            {
                IsChanged = true;
                _lives = value;
            }
        }

        public int TutorialIndex
        {
            get { return _tutorialIndex; }
            set
            {
                IsChanged = true;
                _tutorialIndex = value;
            }
        }

        public List<int> NonLinTutesComplete { get; set; }

        public List<int> Scores { get; set; }

        public List<int> Stars { get; set; }

        public List<int> Boosters { get; set; }

        public Restaurant RestaurantData
        {
            get { return _restaurantData; }
            set { _restaurantData = value; }
        }

        public Dictionary<string,IntVector2> EventProgress
        {
            get { return _eventProgress ?? (_eventProgress = new Dictionary<string,IntVector2>()); }
            set { _eventProgress = value; }
        }
    }
}
