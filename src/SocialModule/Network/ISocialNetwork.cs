/*
 * Full social network contract. Beyond authentication and friend lists it fetches the user and
 * profile pictures, posts links and photos, sends single or group requests, lists invitable
 * friends, checks page likes and sends invites, mostly answering through callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace SocialModule.Network
{
  public interface ISocialNetwork : IAuthenticate, ISocialService
  {
    string NetworkName { get; }
    string Birthday { get; }
    string Gender { get; }

    void RetrieveUser(Action<Result, ISocialUser> callBack);

    void RetrieveProfilePicture(ISocialUser user, Action<Result, Texture2D> callback = null);

    /// <summary>
    /// Every parameter defaults to an empty string or a null callback, so callers pass only the
    /// named arguments they need.
    /// </summary>
    void Post(
      string toId = "",
      string link = "",
      string linkName = "",
      string linkCaption = "",
      string linkDescription = "",
      string picture = "",
      Action<Result> callback = null
    );

    /// <summary>
    /// Unlike Post, the target id here defaults to "me" rather than empty.
    /// </summary>
    void PostPhoto(byte[] image, string imageName, string message, Action<Result> callback = null, string toId = "me");

    void SendRequest(string message, string to, string title = "", Action<Result, bool> callback = null);
    void SendGroupRequest(string message, string[] toArr, string title = "", Action<Result, bool> callback = null);

    void RetrieveInvitableFriends(Action<Result, List<ISocialUser>> callback);

    void LikesPage(string pageId, Action<Result, bool> callback);
    void InviteFriends(string appLink, string img, Action<Result> callback);
  }
}
