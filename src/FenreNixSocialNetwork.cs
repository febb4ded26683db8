/*
 * Signs in through the FenreNix SDK and then the game server. Login forwards the SDK reply to
 * ChefSDK's login callback. On code 0 it stores the user id and ticket in ChefSDK, keeps the
 * caller's callback, points NetControl's loginCallback at LoginCallback and sends a server login.
 * The server reply sets UserId and IsLoggedIn and completes the kept callback. Friends come from
 * the SDK. Posts, requests, likes and invites only report success, profile pictures come back null
 * and invitable friends come back empty.
 */
using System;
using UnityEngine;
using LANTAVAN.Localization;
using BraleTix.Net;
using UserInterface.System;

/// <summary>
/// Platform social network backed by the FenreNix SDK; sign-in is a two-stage chain, first the SDK and
/// then the game server, before the caller's login callback fires.
/// </summary>
public class FenreNixSocialNetwork : SocialModule.IAuthenticate, SocialModule.Network.ISocialNetwork, SocialModule.ISocialService
{
    /// <summary>
    /// Holds the caller's callback between the SDK login and the server reply; a second Login
    /// before that reply overwrites it.
    /// </summary>
    private Action<SocialModule.Result, SocialModule.ISocialUser> _loginCallback;
    public FenreNixSocialNetwork()
    {
    }
    /// <summary>
    /// Area id passed to the SDK's LoginArea after a successful SDK login.
    /// </summary>
    private static string _areaID = "1001";
    public bool Initialised { get; private set; }
    public bool IsLoggedIn { get; private set; }
    public string UserId { get; private set; }
    /// <summary>
    /// SDK init runs once; a repeat call returns at once without invoking the callback.
    /// </summary>
    public void Init(Action<SocialModule.Result> callback)
    {
        if (Initialised)
        {
            return;
        }  
        ChefSDK.GetInstance().fenrenixInit();
        Initialised = true;
        if (callback != null)
        {
            callback(new SocialModule.Result());
        }
    }

    public static string GetAreaID()
    {
        return _areaID;
    }

    /// <summary>
    /// data must hold userid and ticket entries. They become ChefSDK's user name and ticket, and
    /// RetrieveUser can read the name back as the user id.
    /// </summary>
    private void OnLoginSuccess(System.Collections.Specialized.NameValueCollection data)
    {
        Debug.Log("[FenreNix] login Success, ChannelCode :" + FenreNix.GetInstance().GetChannelCode());
        FenreNix.GetInstance().LoginArea(GetAreaID());
        Debug.Log("[FenreNix] Login callback: userid=" + data["userid"].ToString());
        ChefSDK.GetInstance().setUserName(data["userid"].ToString());
        ChefSDK.GetInstance().setTicket(data["ticket"].ToString());
    }
    public void Login(Action<SocialModule.Result, SocialModule.ISocialUser> callback)
    {
        FenreNix.GetInstance().Login(delegate (int code, string msg, System.Collections.Specialized.NameValueCollection data)
        {
            // Without a network connection, code is forced to 100000 and an announcement popup is
            // shown. The non-zero branch below then runs and no server login is sent; ChefSDK's
            // callback also sees the forced code.
            if (NetManager.Instance.GetNetConnect() == false)
            {
                code = 100000;
                msg = string.Empty;
                PopupMachine.Spawn(new AnnouncePopop("服务器关闭", "亲爱的玩家们\n感谢一直以来大家对《疯狂爱消厨》的支持，首轮技术封测已于2017年12月29日18时正式结束。\n如需了解第一手资讯，可加入《疯狂爱消厨》官方群：12345678", false), true);
            }
            Debug.Log("[FenreNix] Login callback code: " + code + " msg: " + msg);
            ChefSDK.GetInstance().GetCallback().loginCallback(code, msg, data);

            if (code == 0)
            {
                OnLoginSuccess(data);
                _loginCallback = callback;
                MonoSingleton<NetControl>.Instance.loginCallback = LoginCallback;
                // userid must parse as a long, or long.Parse throws. The server's reply arrives
                // through the NetControl hook set on the line above.
                NetManager.Instance.SendLogin(long.Parse(data["userid"]), data["ticket"].ToString());
            }
            else
            {
                if (callback != null)
                {
                    callback(new SocialModule.Result(msg, string.Empty), null);
                }
            }
        });
    }

    /// <summary>
    /// On server code 0 the player is logged in and RetrieveUser completes the original Login.
    /// Otherwise the kept callback gets a localized error keyed loginError plus the code, so code 3
    /// looks up loginError3.
    /// </summary>
    private void LoginCallback(string userId, int code)
    {
        if (code == 0)
        {
            UserId = userId;
            IsLoggedIn = true;
            RetrieveUser(_loginCallback);
        }
        else if (_loginCallback != null)
        {
            _loginCallback(new SocialModule.Result(LocalizationMediator.Localize("loginError" + code)), null);
        }
    }

    public void Logout()
    {
        FenreNix.GetInstance().Logout(delegate (int code, string msg, System.Collections.Specialized.NameValueCollection data)
        {
            Debug.Log("[FenreNix] Logout callback code: " + code + " msg: " + msg);
            // IsLoggedIn and the stored credentials are cleared only when the SDK reports code 0.
            if (code == 0)
            {
                IsLoggedIn = false;
                // 清空凭证
                ChefSDK.GetInstance().setTicket(string.Empty);
                ChefSDK.GetInstance().setUserName(string.Empty);
                FenreNix.GetInstance().ShowFloatIcon(false, 0);
            }
        });
    }
    public string NetworkName { get { return "FenreNix"; } }
    /// <summary>
    /// When UserId is empty it falls back to the user name OnLoginSuccess stored in ChefSDK.
    /// </summary>
    public void RetrieveUser(Action<SocialModule.Result, SocialModule.ISocialUser> callBack)
    {
        //如果玩家ID为空
        if (string.IsNullOrEmpty(UserId))
        {
            UserId = ChefSDK.GetInstance().getUserName();
        }

        if (callBack != null)
        {
            callBack(new SocialModule.Result(), new SocialModule.SocialUser(UserId, UserId, NetworkName));
        }
    }
    /// <summary>
    /// The SDK's friend list; like the player, each friend's name is their user id.
    /// </summary>
    public void RetrieveFriends(Action<SocialModule.Result, System.Collections.Generic.List<SocialModule.ISocialUser>> callback)
    {
        FenreNix.GetInstance().GetFriends(delegate (int code, string msg, System.Collections.Specialized.NameValueCollection data)
        {
            var friends = new System.Collections.Generic.List<SocialModule.ISocialUser>();
            // GetValues returns null when there is no userid key, which yields an empty list. Each
            // userid value becomes one friend, and the list is passed on even when code is
            // non-zero.
            foreach (string id in data.GetValues("userid") ?? new string[0])
            {
                friends.Add(new SocialModule.SocialUser(id, id, NetworkName));
            }
            if (callback != null)
            {
                callback(code == 0 ? new SocialModule.Result() : new SocialModule.Result(msg), friends);
            }
        });
    }

    public string Birthday { get; private set; }
    public string Gender { get; private set; }

    public void RetrieveProfilePicture(SocialModule.ISocialUser user, Action<SocialModule.Result, Texture2D> callback = null)
    {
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

    public void RetrieveInvitableFriends(System.Action<SocialModule.Result, System.Collections.Generic.List<SocialModule.ISocialUser>> callback)
    {
        if (callback != null)
        {
            callback(new SocialModule.Result(), new System.Collections.Generic.List<SocialModule.ISocialUser>());
        }
    }

    public void LikesPage(string pageId, Action<SocialModule.Result, bool> callback)
    {
        if (callback != null)
        {
            callback(new SocialModule.Result(), true);
        }
    }

    public void InviteFriends(string appLink, string img, System.Action<SocialModule.Result> callback)
    {
        if (callback != null)
        {
            callback(new SocialModule.Result());
        }
    }

    /// <summary>
    /// Asks the current Android activity for its channel through Unity's Java bridge;
    /// AndroidJavaClass works only in an Android player.
    /// </summary>
    public static string ApplicationChannel
    {
        get
        {
            var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            return activity.Call<string>("GetApplicationChannel");

        }
    }
}
