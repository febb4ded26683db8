/*
 * Defines the Result passed to every callback, the SocialNetwork facade over an ISocialNetwork,
 * and SocialUser. Its feature calls check that the service is initialised and logged in. It caches
 * the signed-in user, friends and invitable friends, plus a register of users by id that also
 * holds fetched avatars. Friend fetches are shared: a caller that arrives while one is running
 * waits for that result. Logout ends the server session, clears the user and friend lists but
 * keeps the register, then logs out of the service.
 */
using System;
using System.Collections.Generic;

using LANTAVAN.Server;

using SocialModule.Network;

namespace SocialModule
{
    /// <summary>
    /// A default Result has a null error and counts as success; any non-empty error text marks
    /// failure.
    /// </summary>
    public struct Result
    {
        public string error;
        public string payload;
        public Result(string error, string payload = "")
        {
            this.error = error;
            this.payload = payload;
        }
        public bool Succeeded { get { return String.IsNullOrEmpty(error); } }
    }

    public class SocialNetwork
    {
        /// <summary>
        /// Users by id: the signed-in user and fetched friends. The first object stored for an id
        /// stays, and fetched avatars are kept on it. Logout does not clear it.
        /// </summary>
        private Dictionary<string, ISocialUser> _personRegister = new Dictionary<string, ISocialUser>();
        /// <summary>
        /// Callbacks waiting on the friend fetch in flight; a non-empty list means a fetch is
        /// running.
        /// </summary>
        private List<Action<Result, List<ISocialUser>>> _callbacksInProgress = new List<Action<Result, List<ISocialUser>>>();

        public SocialNetwork(ISocialNetwork network)
        {
            Service = network;
        }

        #region GameSDK share
        public ISocialNetwork Service { get; private set; }

        public bool Initialised { get { return Service.Initialised; } }
        public bool IsLoggedIn { get { return Service.IsLoggedIn; } }

        public string Birthday { get { return Service.Birthday; } }
        public string Gender { get { return Service.Gender; } }
        public string NetworkName { get { return Service.NetworkName; } }
        /// <summary>
        /// Set by CacheUser, cleared by Logout and writable from outside. RetrieveFriends compares
        /// it to detect a change of user during a fetch.
        /// </summary>
        public string UserId { get; set; }

        #endregion
        #region User methods
        public ISocialUser User { get; private set; }

        private List<ISocialUser> Friends { get; set; }
        private List<ISocialUser> InvitableFriends { get; set; }

        /// <summary>
        /// Once initialised, the callback gets success without touching the service. Otherwise, if
        /// the service is logged in after its init, the user is fetched and cached first. The
        /// callback still receives the init result even when that fetch fails.
        /// </summary>
        public void Init(Action<Result> callback)
        {
            // already initialised, just return if we can.
            if (Initialised)
            {
                if (callback != null)
                {
                    callback(new Result());
                }
                return;
            }

            Service.Init(result =>
            {
                if (result.Succeeded && Service.IsLoggedIn)
                {
                    Service.RetrieveUser((fetchResult, user) =>
                    {
                        if (fetchResult.Succeeded)
                        {
                            CacheUser(user);
                        }
                        if (callback != null)
                        {
                            callback(result);
                        }
                    });
                }
                else if (callback != null)
                {
                    callback(result);
                }
            });
        }

        public void Login(Action<Result, ISocialUser> callback)
        {
            Service.Login((result, user) =>
            {
                if (result.Succeeded)
                {
                    CacheUser(user);
                }
                if (callback != null)
                {
                    callback(result, user);
                }
            });
        }

        /// <summary>
        /// User and UserId follow the latest user, but the register keeps whichever object was
        /// stored first for that id.
        /// </summary>
        private void CacheUser(ISocialUser user)
        {
            User = user;
            UserId = user.Id;
            if (_personRegister.ContainsKey(this.User.Id)) { return; }
            _personRegister.Add(this.User.Id, User);
        }

        public void Logout()
        {
            UserLogAssistant.SaveGLogCharacterLogout(UserId);
            // Only a signed-in player has a server session to end (a second logout at quit has none).
            if (!string.IsNullOrEmpty(UserId)) BraleTix.Net.NetManager.Instance.SendLoginOut();
            // With the caches cleared, the next user's first friend and invitable-friend requests
            // fetch fresh data.
            UserId = string.Empty;
            User = null;
            Friends = null;
            InvitableFriends = null;
            Service.Logout();
        }

        public void RetrieveProfilePicture(System.Action<Result, UnityEngine.Texture2D> callback = null)
        {
            RetrieveProfilePicture(User, callback);
        }
        public void RetrieveProfilePicture(string userId, System.Action<Result, UnityEngine.Texture2D> callback = null)
        {
            // GetFriend returns null for an id that is not in the register, which leads to the
            // User parameter is null error.
            RetrieveProfilePicture(GetFriend(userId), callback);
        }

        public void RetrieveProfilePicture(ISocialUser user, System.Action<Result, UnityEngine.Texture2D> callback = null)
        {
            Result error;
            if (!IsServiceReady(out error))
            {
                if (callback != null)
                {
                    callback(error, null);
                }
                return;
            }

            if (user == null)
            {
                if (callback != null)
                {
                    callback(new Result("User parameter is null"), null);
                }
                return;
            }

            // A cached avatar is delivered at once, but the service fetch still runs, so the
            // callback runs again with the fetched picture.
            if (AvatarCached(user.Id) && callback != null)
            {
                callback(new Result(), _personRegister[user.Id].Avatar);
            }
            Service.RetrieveProfilePicture(user, (fetchResult, pic) =>
            {
                if (fetchResult.Succeeded)
                {
                    // Only users already in the register keep the fetched picture; others are
                    // fetched again on each call.
                    if (_personRegister.ContainsKey(user.Id))
                    {
                        _personRegister[user.Id].Avatar = pic;
                    }
                }
                if (callback != null)
                {
                    callback(fetchResult, pic);
                }
            });

        }
        private bool AvatarCached(string id)
        {
            return _personRegister.ContainsKey(id) && _personRegister[id].Avatar != null;
        }
        #endregion
        #region Social Functions
        /// <summary>
        /// Initialisation is checked first, so an uninitialised service reports that error even
        /// when login state is also missing.
        /// </summary>
        private bool IsServiceReady(out Result result)
        {
            if (!Initialised)
            {
                result = new Result("Network not initialised" + Service.NetworkName);
                return false;
            }
            if (!IsLoggedIn)
            {
                result = new Result("User not logged into to " + Service.NetworkName);
                return false;
            }
            result = new Result();
            return true;
        }

        /// <summary>
        /// Concurrent calls share one fetch: if A starts a fetch and B arrives before it returns, B
        /// is queued and both get the same result. A queued call skips the ready check, the cache
        /// and forceRefresh.
        /// </summary>
        public void RetrieveFriends(Action<Result, List<ISocialUser>> callback, bool forceRefresh = false)
        {

            if (_callbacksInProgress.Count > 0)
            {
                UnityEngine.Debug.Log("Friends _callbacksInProgress.Count = " + _callbacksInProgress.Count);
                _callbacksInProgress.Add(callback);
                return;
            }

            Result error;
            if (!IsServiceReady(out error))
            {
                if (callback != null)
                {
                    callback(error, null);
                }
                return;
            }

            // Without forceRefresh, a cached list is returned even when empty; only a null Friends
            // triggers a fetch.
            if (!forceRefresh && Friends != null)
            {
                if (callback != null)
                {
                    callback(new Result(), Friends);
                }
                return;
            }

            _callbacksInProgress.Add(callback);
            // Captured so that a reply arriving after a logout or a change of user still reaches
            // the waiting callbacks but is not cached for the new user.
            string requestUserId = UserId;
            Service.RetrieveFriends((fetchResult, friends) =>
            {
                if (fetchResult.Succeeded && friends != null && requestUserId == UserId)
                {
                    CacheFriends(friends);
                }

                HandleFriendsCallback(fetchResult, friends);

            });
        }

        private void HandleFriendsCallback(Result result, List<ISocialUser> friends)
        {
            var callbacks = _callbacksInProgress;
            // The list is replaced before the loop, so a callback that asks again starts a new
            // fetch.
            _callbacksInProgress = new List<Action<Result, List<ISocialUser>>>();
            // Callbacks run in the order they were queued. Null callbacks are queued too and are
            // skipped here.
            for (int i = 0; i < callbacks.Count; i++)
            {
                if (callbacks[i] != null)
                {
                    callbacks[i](result, friends);
                }
            }
        }

        /// <summary>
        /// The first successful fetch adopts the returned list object itself as Friends. Later
        /// fetches only append friends whose id is not registered yet and never remove anyone:
        /// Friends [A, B] plus a fetch of [B, C] becomes [A, B, C]. An already registered id, such
        /// as the player's own, stays in Friends in the first case but is skipped in the second.
        /// </summary>
        private void CacheFriends(List<ISocialUser> friends)
        {
            if (Friends == null)
            {
                Friends = friends;
                for (int i = 0; i < Friends.Count; i++)
                {
                    if (_personRegister.ContainsKey(friends[i].Id))
                    {
                        continue;
                    }
                    _personRegister.Add(Friends[i].Id, Friends[i]);
                }
            }
            else
            {
                for (int i = 0; i < friends.Count; i++)
                {
                    if (_personRegister.ContainsKey(friends[i].Id))
                    {
                        continue;
                    }
                    else
                    {
                        _personRegister.Add(friends[i].Id, friends[i]);
                        Friends.Add(friends[i]);
                    }
                }
            }
        }

        /// <summary>
        /// A cached list goes to the callback at once and a fetch always follows, so the callback
        /// can run twice. The cache is replaced only when that fetch succeeds.
        /// </summary>
        public void RetrieveInvitableFriends(Action<Result, List<ISocialUser>> callback)
        {
            Result error;
            if (!IsServiceReady(out error))
            {
                if (callback != null)
                {
                    callback(error, null);
                }
                return;
            }

            if (InvitableFriends != null && callback != null)
            {
                callback(new Result(), InvitableFriends);
            }
            Service.RetrieveInvitableFriends((fetchResult, friends) =>
            {
                if (fetchResult.Succeeded)
                {
                    InvitableFriends = friends;
                }
                if (callback != null)
                {
                    callback(fetchResult, friends);
                }
            });
        }

        public void Post(string to, string link, string linkName, string linkCaption, string description, string pictureUrl, Action<Result> callback = null)
        {
            Result error;
            if (!IsServiceReady(out error))
            {
                if (callback != null)
                {
                    callback(error);
                }
                return;
            }
            Service.Post(to, link, linkName, linkCaption, description, pictureUrl, callback);
        }
        /// <summary>
        /// title becomes the link name and desc the link caption; link, description and picture
        /// stay empty.
        /// </summary>
        public void Post(string to, string title, string desc, Action<Result> callback = null)
        {
            Post(to, "", title, desc, "", "", callback);
        }

        public void PostPhoto(string to, byte[] image, string imageName, string message, Action<Result> callback = null)
        {
            Result error;
            if (!IsServiceReady(out error))
            {
                if (callback != null)
                {
                    callback(error);
                }
                return;
            }
            // The service takes the recipient last, after the callback.
            Service.PostPhoto(image, imageName, message, callback, to);
        }

        public void SendRequest(string to, string message, string title, Action<Result, bool> callback = null)
        {
            Result error;
            if (!IsServiceReady(out error))
            {
                if (callback != null)
                {
                    callback(error, false);
                }
                return;
            }
            // The service takes message before recipient, the reverse of this method's parameter
            // order.
            Service.SendRequest(message, to, title, callback);
        }

        public void SendGroupRequest(string[] toArr, string message, string title, Action<Result, bool> callback = null)
        {
            Result error;
            if (!IsServiceReady(out error))
            {
                if (callback != null)
                {
                    callback(error, false);
                }
                return;
            }
            Service.SendGroupRequest(message, toArr, title, callback);
        }

        public void LikesPage(string pageId, Action<Result, bool> callback)
        {
            Result error;
            if (!IsServiceReady(out error))
            {
                if (callback != null)
                {
                    callback(error, false);
                }
                return;
            }
            Service.LikesPage(pageId, callback);
        }

        public void InviteFriends(string appid, string img, Action<Result> callback)
        {
            Result error;
            if (!IsServiceReady(out error))
            {
                if (callback != null)
                {
                    callback(error);
                }
                return;
            }
            // appid is passed on as the service's app link argument.
            Service.InviteFriends(appid, img, callback);
        }

        /// <summary>
        /// Finds any registered user, the signed-in player included, and returns null for an
        /// unknown id.
        /// </summary>
        public ISocialUser GetFriend(string id)
        {
            if (_personRegister.ContainsKey(id))
            {
                return _personRegister[id];
            }
            return null;
        }
        #endregion
    }

    /// <summary>
    /// One constructor takes an avatar, the other a profile link. Id and Name are fixed at
    /// construction, while Avatar stays writable so SocialNetwork can store a fetched picture on
    /// it.
    /// </summary>
    public class SocialUser : ISocialUser
    {
        public SocialUser(string id, string name, string network, UnityEngine.Texture2D avatar = null)
        {
            this.Id = id;
            this.Name = name;
            this.Avatar = avatar;
            this.NetworkAssociation = network;
        }

        public SocialUser(string id, string name, string network, string link)
        {
            this.Id = id;
            this.Name = name;
            this.Link = link;
            this.NetworkAssociation = network;
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
        public UnityEngine.Texture2D Avatar { get; set; }
        public string Link { get; set; }
        public string NetworkAssociation { get; set; }
    }
}
