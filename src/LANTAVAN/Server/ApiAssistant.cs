/*
 * Forwards server calls to a single IServer, which is created on first use as a
 * ParseDotNetWrapper. The fetches, FetchUser and SaveUser run through Coroutiner.AsyncWithTimeout:
 * the IServer call gets an internal completion callback, and if the timeout passes first, the
 * caller's callback receives a result built from Constants.TIME_OUT_RESULT with no payload. The
 * remaining methods pass the caller's callback straight to IServer with no timeout.
 * FetchCurrentUser, IsUserAuthenticated and FetchConfig return their values directly.
 */
using BraleTix.Net;
using Parse;
using System;
using System.Collections.Generic;
using LANTAVAN.Server.Core;
using LANTAVAN.Utilities;

using Component = UnityEngine.Component;

namespace LANTAVAN.Server
{
    public class ApiAssistant
    {
        /// <summary>
        /// Created lazily by the Interface property; every method goes through that property rather
        /// than this field.
        /// </summary>
        private static IServer _interface;

        public ApiAssistant()
        {
        }

        private static IServer Interface
        {
            // The null-coalescing assignment builds the wrapper once and reuses it afterwards.
            get { return _interface ?? (_interface = new ParseDotNetWrapper()); }
        }

        public static void FetchServerObject<T>( String className, String key, String value, System.Action<ServerResult<T>> callback, int timeOutVal = 10, String customInput = "" ) where T : ServerObject
        {
            // The first lambda starts the request and hands it obj as its completion callback; the
            // second lambda receives whether the timeout won, along with the result.
            Coroutiner.AsyncWithTimeout<ServerResult<T>>( ( obj ) =>
                {
                    Interface.FetchServerObject<T>( className, key, value, obj, customInput );
                },
                ( timedOut, result ) =>
                {
                    // On timeout the payload is null, so callbacks must check the result before
                    // using it.
                    if (timedOut) { result = new ServerResult<T>( Constants.TIME_OUT_RESULT, null ); }

                    // A null callback is allowed, and the result is then dropped.
                    if (callback != null) { callback( result ); }
                },
                timeOutVal //Seconds for Timeout
            );
        }

        public static void FetchServerObjects<T>( String className, String key, String value, Action<ServerResult<List<T>>> callback, int timeOutVal = 10, int limit = 100, String customInput = "" ) where T : ServerObject
        {
            Coroutiner.AsyncWithTimeout<ServerResult<List<T>>>( ( obj ) =>
                {
                    // limit caps how many objects are requested; it defaults to 100.
                    Interface.FetchServerObjects<T>( className, key, value, obj, limit, customInput );
                },
                ( timedOut, result ) =>
                {
                    if (timedOut) { result = new ServerResult<List<T>>( Constants.TIME_OUT_RESULT, null ); }

                    if (callback != null) { callback( result ); }
                },
                timeOutVal //Seconds for Timeout
            );
        }

        public static void CountServerObject( String className, String field, String value, System.Action<ServerResult<Int32>> callback )
        {
            // There is no timeout here: the callback runs only when IServer calls it, and the
            // custom input is empty.
            Interface.CountServerObject( className, field, value, callback, string.Empty );
        }

        public static void SaveServerObject<T>( T serverObject, System.Action<ServerResult> callback = null ) where T : ServerObject
        {
            // The callback may be null and is passed on as it is.
            Interface.SaveServerObject( serverObject, callback );
        }

        public static void SaveUser( Core.ServerData.User user, System.Action<ServerResult> callback, int timeOutVal = 10 )
        {
            Coroutiner.AsyncWithTimeout<ServerResult>( ( obj ) =>
                {
                    Interface.SaveUser( user, obj );
                },
                ( timedOut, result ) =>
                {
                    // The non-generic result is TIME_OUT_RESULT itself rather than a wrapper
                    // around it.
                    if (timedOut) { result = Constants.TIME_OUT_RESULT; }

                    if (callback != null) { callback( result ); }
                },
                timeOutVal //Seconds for Timeout
            );
        }

        //-----------------------------------------------------------------------------
        public static void SignUpUser( Core.ServerData.User user, System.Action<ServerResult> callback )
        {
            // Sign-up, login and logout have no timeout and hand the callback through unchanged.
            Interface.SignUpUser( user, callback );
        }

        public static void LoginUser( KeyValuePair<String, String> user, System.Action<ServerResult> callback )
        {
            Interface.LoginUser( user, callback );
        }

        public static void LogoutUser( System.Action<ServerResult> callback )
        {
            Interface.LogoutUser( callback );
        }

        public static Core.ServerData.User FetchCurrentUser()
        {
            // Returns synchronously from IServer, without a callback.
            return Interface.FetchCurrentUser();
        }

        public static void FetchUser( String key, String value, Action<ServerResult<Core.ServerData.User>> callback, int timeOutVal = 10 )
        {
            Coroutiner.AsyncWithTimeout<ServerResult<Core.ServerData.User>>( ( obj ) =>
                {
                    Interface.FetchUser( key, value, obj );
                },
                ( timedOut, result ) =>
                {
                    if (timedOut) { result = new ServerResult<Core.ServerData.User>( Constants.TIME_OUT_RESULT, null ); }

                    if (callback != null) { callback( result ); }
                },
                timeOutVal //Seconds for Timeout
            );
        }

        public static void FetchFriends( String key, List<String> values, Action<ServerResult<List<Core.ServerData.User>>> callback )
        {
            Interface.FetchFriends( key, values, callback );
        }

        public static bool IsUserAuthenticated( Core.ServerData.User user )
        {
            return Interface.IsUserAuthenticated( user );
        }

        public static ParseConfig FetchConfig()
        {
            return Interface.FetchConfig();
        }

        public static void RetrieveConfig( System.Action<ServerResult<ParseConfig>> callback )
        {
            // Callback-based counterpart of FetchConfig.
            Interface.RetrieveConfig( callback );
        }

        public static void CloudFunc( String functionName, Dictionary<String, object> dict, Action<ServerResult> callback )
        {
            Interface.CloudFunc( functionName, dict, callback );
        }

        /// <summary>
        /// Generic overload for cloud functions whose result carries a typed payload.
        /// </summary>
        public static void CloudFunc<T>( String functionName, Dictionary<String, object> dict, Action<ServerResult<T>> callback )
        {
            Interface.CloudFunc( functionName, dict, callback );
        }
    }
}
