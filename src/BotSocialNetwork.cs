/*
 * Acts as an offline social network that needs no real login. Initialising and logging in always
 * succeed, and the local user and a fixed roster of named bot friends get numeric ids drawn from a
 * seed kept in PlayerPrefs. Posting, requests, likes and invites all report success without doing
 * anything. Every id draw starts from the same stored seed, so a session that makes the same calls
 * in the same order gets the same ids as earlier sessions.
 */
using System;
using System.Collections.Generic;
using BraleTix.Net;
using SocialModule.Network;
using UnityEngine;

public class BotSocialNetwork : SocialModule.IAuthenticate, ISocialNetwork, SocialModule.ISocialService
{
    public bool Initialised { get; private set; }

    public bool IsLoggedIn { get; private set; }

    public string UserId { get; private set; }

    /// <summary>
    /// Minus one marks the seed as not yet loaded; stored seeds lie in the range 0 to 9999.
    /// </summary>
    private int _ramdomSeed = -1;
    private int _RandomSeed
    {
        get
        {
            // On the first read the seed comes from PlayerPrefs; if none is stored, one is drawn
            // once and saved there so later sessions reuse it.
            if (_ramdomSeed < 0)
            {
                if (PlayerPrefs.HasKey("BotSeed"))
                {
                    _ramdomSeed = PlayerPrefs.GetInt("BotSeed");
                }
                else
                {
                    _ramdomSeed = UnityEngine.Random.Range(0, 10000);
                    PlayerPrefs.SetInt("BotSeed", _ramdomSeed);
                }
            }
            return _ramdomSeed;
        }
    }

    private List<SocialModule.ISocialUser> _bots;
    /// <summary>
    /// Holds every id handed out by this instance, so the user and the bots never share an id.
    /// </summary>
    private HashSet<int> idsUsed = new HashSet<int>();

    private List<string> _friendNames = new List<string>()
    {
        "Ava",
        "Bruno",
        "Clara",
        "Dario",
        "Elin",
        "Felix",
        "Greta",
        "Hugo",
        "Iris",
        "Jonas",
        "Kira",
        "Leo",
        "Mira",
        "Nils"
    };

    public void Init(Action<SocialModule.Result> callback)
    {
        Initialised = true;
        IsLoggedIn = true;
        if (callback != null)
        {
            callback(new SocialModule.Result());
        }
    }

    public void Login(Action<SocialModule.Result, SocialModule.ISocialUser> callback)
    {
        IsLoggedIn = true;
        RetrieveUser(callback);
    }

    public void RetrieveUser(Action<SocialModule.Result, SocialModule.ISocialUser> callBack)
    {
        // The id is assigned once per instance, so later calls return the same user id.
        if (string.IsNullOrEmpty(UserId))
        {
            int userID = GetId();
            UserId = userID.ToString();
        }

        if (callBack != null)
        {
            callBack(new SocialModule.Result(), new SocialModule.SocialUser(UserId, "LANTAVAN-" + UserId, NetworkName, Resources.Load<Texture2D>("userAvatar")));
        }
    }

    public void Logout()
    {

    }

    public void RetrieveFriends(Action<SocialModule.Result, List<SocialModule.ISocialUser>> callback)
    {
        if (_bots == null)
        {
            _bots = new List<SocialModule.ISocialUser>();

            // The bots are built once and then cached; the i-th name is paired with the avatar
            // resource named botAvatar followed by i, for example botAvatar0 for the first name.
            for (int i = 0; i < _friendNames.Count; i++)
            {
                int id = GetId();
                string name = _friendNames[i];
                SocialModule.SocialUser bot = new SocialModule.SocialUser(id.ToString(), name, NetworkName, Resources.Load<Texture2D>("botAvatar" + i));
                _bots.Add(bot);
            }
        }

        if (callback != null)
        {
            callback(new SocialModule.Result(), _bots);
        }
    }

    /// <summary>
    /// Reseeds the global generator with the stored seed on every call, so each call replays the
    /// same sequence from its start and skips any value already in idsUsed. For example, if the
    /// sequence begins 512, 77, the first call returns 512; the second call draws 512 again,
    /// rejects it and returns 77. Ids range from 1 to 999999, because 0 is rejected.
    /// </summary>
    private int GetId()
    {
        UnityEngine.Random.seed = _RandomSeed;
        int id = 0;
        while (idsUsed.Contains(id) || id == 0)
        {
            id = UnityEngine.Random.Range(0, 1000000);
        }
        idsUsed.Add(id);

        // Reseeds from the server clock afterwards so that other users of UnityEngine.Random stop
        // getting the fixed sequence; the tick count is cast down to int.
        UnityEngine.Random.seed = (int)NetManager.Instance.ServerTimeUTC.Ticks;

        return id;
    }
    public string Birthday { get; private set; }

    public string Gender { get; private set; }

    public string NetworkName
    {
        get { return "Bot"; }
    }

    public void RetrieveProfilePicture(SocialModule.ISocialUser user, Action<SocialModule.Result, Texture2D> callback = null)
    {
        if (callback != null)
        {
            callback(new SocialModule.Result(), user.Avatar);
        }
    }

    public void Post(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "",
        Action<SocialModule.Result> callback = null)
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
}
