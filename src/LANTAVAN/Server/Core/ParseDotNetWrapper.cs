/*
 * Implements IServer over the Parse .NET SDK. Each call builds a Parse query or request and
 * continues its task with a HandleResult overload. HandleResult wraps the outcome in a
 * ServerResult or ServerResult<T> and runs the caller's callback through
 * ThreadManager.SendToMainThread, so callbacks run on the main thread. Failed or canceled tasks
 * are turned into results by ExceptionAssistant.Validate. Successful typed tasks put task.Result
 * into the payload, and list queries copy their results into a List.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;
using Parse;
using LANTAVAN.Server.Core.ServerData;

namespace LANTAVAN.Server.Core
{
    public class ParseDotNetWrapper : IServer
    {
        #region Constructors

        public ParseDotNetWrapper()
        {

        }

        #endregion Constructors

        #region DataCalls

        /// <summary>
        /// Targets the first object whose key equals value. When value is null or empty, it targets
        /// the first object that has any value for key.
        /// </summary>
        public void FetchServerObject<T>(string className, string key, string value, Action<ServerResult<T>> callback, string customInput = "") where T : ServerObject
        {
            ParseQuery<T> query = new ParseQuery<T>(className);
            // check if search is for a specific value (that can be filtered through the actual Parse Server)
            query = !string.IsNullOrEmpty(value) ? query.WhereEqualTo(key, value) : query.WhereExists(key);
            query.FirstAsync().ContinueWith(task => HandleResult(task, callback));
        }

        /// <summary>
        /// With a non-empty value, this matches objects whose key is that single value. An empty
        /// value matches every object that has the key. At most limit objects come back, 100 by
        /// default.
        /// </summary>
        public void FetchServerObjects<T>(string className, string key, string value, Action<ServerResult<List<T>>> callback, int limit = 100, string customInput = "") where T : ServerObject
        {
            ParseQuery<T> query = new ParseQuery<T>(className);
            // The value string is wrapped as a one-element set for the "contained in" match.
            query = !string.IsNullOrEmpty(value) ? query.WhereContainedIn(key, new List<string> { value }) : query.WhereExists(key);
            query = query.Limit(limit);
            query.FindAsync().ContinueWith(task => HandleResult(task, callback));
        }

        /// <summary>
        /// Counts objects whose key equals value. "_User" is queried through the User type and any
        /// other class through untyped ParseObject queries. Value is used as given, with no
        /// fallback for an empty value.
        /// </summary>
        public void CountServerObject(string className, string key, string value, Action<ServerResult<int>> callback, string customInput = "")
        {
            if (className == "_User")
            {
                ParseQuery<User> query = new ParseQuery<User>(className).WhereEqualTo(key, value);
                query.CountAsync().ContinueWith(task => HandleResult(task, callback));
            }
            else
            {
                ParseQuery<ParseObject> query = ParseObject.GetQuery(className).WhereEqualTo(key, value);
                query.CountAsync().ContinueWith(task => HandleResult(task, callback));
            }
        }

        /// <summary>
        /// A null callback is passed on to HandleResult, which skips it on the main thread.
        /// </summary>
        public void SaveServerObject<T>(T parseObject, Action<ServerResult> callback = null) where T : ServerObject
        {
            // ReSharper disable once AssignNullToNotNullAttribute
            parseObject.SaveAsync().ContinueWith(t => HandleResult(t, callback));
        }

        public void SaveUser(User serverUser, Action<ServerResult> callback = null)
        {
            // ReSharper disable once AssignNullToNotNullAttribute
            serverUser.SaveAsync().ContinueWith(t => HandleResult(t, callback));
        }
        #endregion

        #region User Membership

        /// <summary>
        /// Returns ParseUser.CurrentUser cast with as, which gives null when nobody is logged in or
        /// the current user is not a User.
        /// </summary>
        public User FetchCurrentUser()
        {
            if (ParseUser.CurrentUser != null) UnityEngine.Debug.Log(ParseUser.CurrentUser.Username);

            return ParseUser.CurrentUser as User;
        }

        public void FetchUser(string key, string value, Action<ServerResult<User>> callback)
        {

            // The six Include calls have Parse return these pointers as full objects in the same
            // query. They are the six nested objects that the local User converter reads.
            ParseQuery<User> query = new ParseQuery<User>("_User")
            .Include("gameState")
            .Include("wallet")
            .Include("support")
            .Include("messages")
            .Include("userInfo")
            .Include("achievement")
            .WhereEqualTo(key, value);
            query.FirstAsync().ContinueWith(task => HandleResult(task, callback));
        }

        public void FetchFriends(string key, List<string> values, Action<ServerResult<List<User>>> callback)
        {
            // Only gameState is included, so the other pointer fields of each friend are not
            // filled by this query.
            ParseQuery<User> query = new ParseQuery<User>("_User")
            .Include("gameState")
            .WhereContainedIn(key, values);

            query.FindAsync().ContinueWith(task => HandleResult(task, callback));
        }

        /// <summary>
        /// Key is passed as the username and Value as the password. The logged-in user object is
        /// not forwarded, because the callback takes a ServerResult without a payload.
        /// </summary>
        public void LoginUser(KeyValuePair<string,string> user, Action<ServerResult> callback)
        {
            // ReSharper disable once AssignNullToNotNullAttribute
            ParseUser.LogInAsync(user.Key, user.Value).ContinueWith(t => HandleResult(t, callback));
        }

        public void LogoutUser(Action<ServerResult> callback = null)
        {
            // ReSharper disable once AssignNullToNotNullAttribute
            ParseUser.LogOutAsync().ContinueWith(t => HandleResult(t, callback));
        }

        public void SignUpUser(User user, Action<ServerResult> callback)
        {
            // ReSharper disable once AssignNullToNotNullAttribute
            user.SignUpAsync().ContinueWith(t => HandleResult(t, callback));
        }

        public bool IsUserAuthenticated(User user)
        {
            // ReSharper disable once AssignNullToNotNullAttribute
            return user.IsAuthenticated;
        }

        #endregion

        #region Cloud Code

        /// <summary>
        /// CallFunctionAsync&lt;string&gt; yields a Task&lt;string&gt;, but the callback without a
        /// payload selects the non-generic HandleResult, so the returned string is dropped.
        /// </summary>
        public void CloudFunc(string functionName, IDictionary<string, object> dict, Action<ServerResult> callback)
        {
            ParseCloud.CallFunctionAsync<string>(functionName, dict).ContinueWith(task => HandleResult(task, callback));
        }

        public void CloudFunc<T>(string functionName, IDictionary<string, object> dict, Action<ServerResult<T>> callback)
        {
            ParseCloud.CallFunctionAsync<T>(functionName, dict).ContinueWith(task => HandleResult(task, callback));
        }
        #endregion

        #region Configuration

        /// <summary>
        /// Returns the config Parse already holds, without a network request. RetrieveConfig
        /// fetches a fresh one asynchronously.
        /// </summary>
        public ParseConfig FetchConfig()
        {
            return ParseConfig.CurrentConfig;
        }

        public void RetrieveConfig(Action<ServerResult<ParseConfig>> callback)
        {
            ParseConfig.GetAsync().ContinueWith(t => HandleResult(t, callback));
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Handles calls without a payload, and skips a null callback. On failure, the callback
        /// gets the object returned by ExceptionAssistant.Validate rather than the one built here,
        /// so its success flag and error come from Validate. For a canceled task, task.Exception is
        /// null.
        /// </summary>
        private void HandleResult(Task task, Action<ServerResult> callback)
        {
            ServerResult results = new ServerResult();

            if (task.IsFaulted || task.IsCanceled)
            {
              ThreadManager.SendToMainThread(() =>
              {
                results.isSuccessful = false;
                results = ExceptionAssistant.Validate(task.Exception);
                if (callback != null) callback(results);
              });
            }
            else
            {
              ThreadManager.SendToMainThread(() =>
              {
                  results.isSuccessful = true;
                  if (callback != null) callback(results);
              });
            }
        }

        /// <summary>
        /// The callback is invoked without a null check, so callers must supply one. On failure,
        /// Populate copies the flag, status and error from Validate's result and resets the payload
        /// to default.
        /// </summary>
        private void HandleResult<T>(Task<T> task, Action<ServerResult<T>> callback)
        {
            ServerResult<T> results = new ServerResult<T>();

            if (task.IsFaulted || task.IsCanceled)
            {
                ThreadManager.SendToMainThread(() =>
                {
                  results.isSuccessful = false;
                  results.Populate(ExceptionAssistant.Validate(task.Exception));
                  callback(results);
                });
            }
            else
            {
                ThreadManager.SendToMainThread(() =>
                {
                    results.isSuccessful = true;
                    results.payload = task.Result;
                    callback(results);
                });
            }
        }

        /// <summary>
        /// Chosen for FindAsync, whose Task&lt;IEnumerable&lt;T&gt;&gt; the Task&lt;T&gt; overload
        /// cannot pair with a List callback. Results are copied into a new List before the callback
        /// runs.
        /// </summary>
        private void HandleResult<T>(Task<IEnumerable<T>> task, Action<ServerResult<List<T>>> callback)
        {
            ServerResult<List<T>> results = new ServerResult<List<T>>();

            if (task.IsFaulted || task.IsCanceled)
            {
                ThreadManager.SendToMainThread(() =>
                {
                  results.isSuccessful = false;
                  results.Populate(ExceptionAssistant.Validate(task.Exception));
                  callback(results);
                });
            }
            else
            {
                ThreadManager.SendToMainThread(() =>
                {
                    results.isSuccessful = true;
                    results.payload = new List<T>(task.Result);
                    callback(results);
                });
            }
        }
        #endregion
    }
}
