/*
 * Internal backend contract over Parse. It fetches, counts and saves ServerObject subclasses by
 * class name and a key-value match, and it signs users up, logs them in and out, and looks them
 * and their friends up. It also reads config and calls cloud functions. Every asynchronous call
 * answers through a ServerResult, typed when it carries data; FetchCurrentUser,
 * IsUserAuthenticated and FetchConfig return directly.
 */
using System.Collections.Generic;
using Parse;
using LANTAVAN.Server.Core.ServerData;

namespace LANTAVAN.Server.Core
{
  internal interface IServer
  {
    void FetchServerObject<T>(string className, string key, string value, System.Action<ServerResult<T>> callback,
      string customInput = "") where T : ServerObject;

    /// <summary>
    /// The limit argument defaults to 100 objects.
    /// </summary>
    void FetchServerObjects<T>(string className, string param, string value,
      System.Action<ServerResult<List<T>>> callback, int limit = 100, string customInput = "") where T : ServerObject;

    void CountServerObject(string className, string param, string value,
      System.Action<ServerResult<int>> callback, string customInput = "");

    void SaveServerObject<T>(T serverObject, System.Action<ServerResult> callback = null) where T : ServerObject;
    void SaveUser(User serverUser, System.Action<ServerResult> callback = null);

    void FetchUser(string key, string value, System.Action<ServerResult<User>> callback);
    User FetchCurrentUser();

    void SignUpUser(User serverUser, System.Action<ServerResult> callback);
    /// <summary>
    /// Credentials arrive as one key-value pair rather than as separate arguments.
    /// </summary>
    void LoginUser(KeyValuePair<string, string> user, System.Action<ServerResult> callback);
    void LogoutUser(System.Action<ServerResult> callback);
    bool IsUserAuthenticated(User user);

    void FetchFriends(string key, List<string> values, System.Action<ServerResult<List<User>>> callback);

    ParseConfig FetchConfig();
    void RetrieveConfig(System.Action<ServerResult<ParseConfig>> callback);
    void CloudFunc(string functionName, IDictionary<string, object> dict, System.Action<ServerResult> callback);

    /// <summary>
    /// Generic overload whose result carries data typed as T.
    /// </summary>
    void CloudFunc<T>(string functionName, IDictionary<string, object> dict, System.Action<ServerResult<T>> callback);
  }
}
