/*
 * Wraps an IGameService: state and Init pass straight through, while the signed-in user is kept
 * here. Login stores the user only when the result's error is empty, and Logout clears it before
 * calling the service. ShowAchievements and ReportProgress do nothing.
 */
using System;

namespace SocialModule
{
    public class GameService
    {
        public IGameService Service;
        public GameService(IGameService service)
        {
            Service = service;
        }

        #region service props
        public ISocialUser User { get; private set; }

        public bool Initialised { get { return Service.Initialised; } }
        public bool IsLoggedIn { get { return Service.IsLoggedIn; } }
        public string UserId { get { return Service.UserId; } }
        #endregion

        #region service functions
        public void Init(Action<Result> callback)
        {
            Service.Init(callback);
        }

        public void Login(Action<Result> callback)
        {
            Service.Login((result, user) =>
            {
                // On failure User keeps its previous value; the callback gets the result but not
                // the user.
                if (String.IsNullOrEmpty(result.error))
                {
                    User = user;
                }
                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        public void Logout()
        {
            User = null;
            Service.Logout();
        }

        public void ShowAchievements()
        {
        }

        public void ReportProgress(string id, double progress)
        {
        }

        #endregion
    }
}
