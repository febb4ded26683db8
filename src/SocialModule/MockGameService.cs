using System;
using System.Collections.Generic;
using UnityEngine;

namespace SocialModule
{
    /// <summary>
    /// Local game service used where no platform service (Game Center, Play Games) exists: Init
    /// and Login always succeed with a local player, and achievement progress is kept in memory
    /// and listed by ShowAchievements.
    /// </summary>
    public class MockGameService : IGameService
    {
        private const string LocalUserId = "LOCAL_PLAYER";

        private Dictionary<string, double> _progress = new Dictionary<string, double>();

        public bool Initialised { get; private set; }
        public bool IsLoggedIn { get; private set; }
        public string UserId { get; private set; }

        public void Init(Action<Result> callback)
        {
            Initialised = true;
            if (callback != null)
            {
                callback(new Result());
            }
        }

        /// <summary>
        /// Fails only when Init has not run, as a real service would.
        /// </summary>
        public void Login(Action<Result, ISocialUser> callback)
        {
            if (!Initialised)
            {
                if (callback != null)
                {
                    callback(new Result("Game service not initialised"), null);
                }
                return;
            }

            IsLoggedIn = true;
            UserId = LocalUserId;
            if (callback != null)
            {
                callback(new Result(), new SocialUser(UserId, UserId, "GameService"));
            }
        }

        public void Logout()
        {
            IsLoggedIn = false;
            UserId = null;
        }

        public void ShowAchievements()
        {
            Debug.Log("GameService - achievements: " + _progress.Count);
            foreach (KeyValuePair<string, double> entry in _progress)
            {
                Debug.Log("GameService - " + entry.Key + ": " + entry.Value + "%");
            }
        }

        /// <summary>
        /// Progress only rises, as with the platform services.
        /// </summary>
        public void ReportProgress(string id, double progress)
        {
            double current;
            if (!_progress.TryGetValue(id, out current) || progress > current)
            {
                _progress[id] = progress;
            }
        }
    }
}
