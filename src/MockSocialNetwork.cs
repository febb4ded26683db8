/*
 * Implements the same authentication and social interfaces with no SDK or server behind them. Init
 * and Login succeed at once, and Login hands back a user whose id and name are both MOCK_USER.
 * Logout changes nothing, so IsLoggedIn stays true afterwards. Friend and invitable-friend lists
 * are always empty and profile pictures are null. Posts, requests, likes and invites report
 * success.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SocialModule;
using SocialModule.Network;

public class MockSocialNetwork : SocialModule.IAuthenticate, SocialModule.Network.ISocialNetwork, SocialModule.ISocialService
{
    #region Social SDK Interface
    public bool Initialised { get; private set; }
    public bool IsLoggedIn { get; private set; }
    public string UserId { get; private set; }

    public void Init(Action<SocialModule.Result> callback)
    {
        // Every call succeeds and invokes the callback, repeats included.
        Initialised = true;
        if (callback != null)
        {
            callback(new SocialModule.Result());
        }
    }

    public void Login(Action<SocialModule.Result, SocialModule.ISocialUser> callback)
    {
        // IsLoggedIn is set before RetrieveUser, so code running inside the callback already sees
        // the player as logged in.
        IsLoggedIn = true;
        RetrieveUser(callback);
    }

    public void Logout()
    {
        // do nothing
    }
    #endregion
    /// <summary>
    /// Each call returns a new empty list, so a caller that caches it holds no friends.
    /// </summary>
    public void RetrieveFriends(Action<SocialModule.Result, List<SocialModule.ISocialUser>> callback)
    {
        if (callback != null)
        {
            callback(new SocialModule.Result(), new List<SocialModule.ISocialUser>());
        }
    }

    public string Birthday { get; private set; }
    public string Gender { get; private set; }

    #region Social SDK Interface
    public string NetworkName { get { return "Mock-Network"; } }

    public void RetrieveUser(Action<SocialModule.Result, SocialModule.ISocialUser> callBack)
    {
        // UserId is filled on first use and then kept, so every call returns the same user.
        if (String.IsNullOrEmpty(UserId))
        {
            UserId = "MOCK_USER";
        }

        if (callBack != null)
        {
            callBack(new SocialModule.Result(), new SocialModule.SocialUser(UserId, UserId, NetworkName));
        }
    }

    public void RetrieveProfilePicture(SocialModule.ISocialUser user,
        Action<SocialModule.Result, Texture2D> callback = null)
    {
        // The callback gets success with a null texture, which SocialNetwork's avatar check treats
        // as not cached.
        if (callback != null)
        {
            callback(new SocialModule.Result(), null);
        }
    }

    public void Post(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", Action<SocialModule.Result> callback = null)
    {
        if (callback != null)
        {
            callback(new SocialModule.Result());
        }
    }

    public void PostPhoto(byte[] image, string imageName, string message, Action<SocialModule.Result> callback = null, string toId = "me")
    {
        if (callback != null)
        {
            callback(new SocialModule.Result());
        }
    }

    public void SendRequest(string message, string to, string title = "", Action<SocialModule.Result, bool> callback = null)
    {
        if (callback != null)
        {
            callback(new SocialModule.Result(), true);
        }
    }

    public void SendGroupRequest(string message, string[] toArr, string title = "", Action<SocialModule.Result, bool> callback = null)
    {
        if (callback != null)
        {
            callback(new SocialModule.Result(), true);
        }
    }

    public void RetrieveInvitableFriends(Action<SocialModule.Result, List<SocialModule.ISocialUser>> callback)
    {
        if (callback != null)
        {
            callback(new SocialModule.Result(), new List<SocialModule.ISocialUser>());
        }
    }

    public void LikesPage(string pageId, Action<SocialModule.Result, bool> callback)
    {
        if (callback != null)
        {
            callback(new SocialModule.Result(), true);
        }
    }

    public void InviteFriends(string appLink, string img, Action<SocialModule.Result> callback)
    {
        if (callback != null)
        {
            callback(new SocialModule.Result());
        }
    }
    #endregion
}
