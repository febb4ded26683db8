/*
 * Manages the player's server account through ApiAssistant. It checks authentication, signs up new
 * players, logs in and out, fetches the server copy of the user and copies it into the local user
 * held by UserAssistant, and saves local changes back. The server-side user lives in the static
 * ServerUser. GetCurrentUser, Login or RegisterWithServer sets it, and FetchUserData and Save read
 * it, so one of those must run first. Registration is a chain: VerifyUsername finds an unused
 * name, RegisterWithServer builds the server user, and SignUp creates it and then saves it. The
 * password is derived from the username by VerifyPassword at both sign-up and login, so the two
 * match.
 */
using System;
using BraleTix.Net;
using Parse;
using LANTAVAN.Server.Core.LocalData;
using LANTAVAN.Server.Core.ServerData;
using LANTAVAN.Utilities;
using ServerData = LANTAVAN.Server.Core.ServerData;
using UnityEngine;
using LocalData = LANTAVAN.Server.Core.LocalData;
using DateTime = System.DateTime;

namespace LANTAVAN.Server
{
	public class ServerAssistant
	{
		/// <summary>
		/// Blocks a second registration while one is in progress. RegisterWithServer sets it, and
		/// it is cleared when verification or sign-up ends, whether successful or not.
		/// </summary>
		public static bool isRegistering = false;
		static ServerData.User ServerUser { get; set; }
		
		#region User
		public static bool IsUserAuthenticated()
		{
			return ServerUser != null && ServerUser.IsAuthenticated;
		}

		public static void GetCurrentUser()
		{
			// Replaces ServerUser only when a current user exists, so a null fetch leaves any
			// earlier value in place.
			if (ApiAssistant.FetchCurrentUser() != null)
				ServerUser = ApiAssistant.FetchCurrentUser();
		}

		/// <summary>
		/// Login a user and refresh their data, callback true if successful.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public static void Login(LocalData.User user, Action<ServerResult<ServerData.User>> callback)
		{
			ServerResult<ServerData.User> result = new ServerResult<ServerData.User>();
			// Both sentinel names mark a device user that never registered. They skip the server
			// and report failure with status "200" and "User Not Registered".
			if (user.Username != "NotIntialized" && user.Username != "OFFLINEUSER") 
			{
				// The password is rebuilt from the username with the same derivation used at
				// sign-up, so it matches the one the account was created with.
				ApiAssistant.LoginUser(new System.Collections.Generic.KeyValuePair<string, string>(user.Username, VerifyPassword(user.Username)), result1 =>
				{
					if (result1.isSuccessful)
					{
						ServerUser = ApiAssistant.FetchCurrentUser();
						// After a successful login the caller gets the result of the user fetch,
						// not of the login, so a fetch failure is reported as failure even though
						// the session is logged in.
						FetchUserData(result2 =>
						{
							if (!result2.isSuccessful)
							{
								UnityEngine.Debug.LogWarning(
									$"Login - FetchUserData Failed, {result2.statusCode} : {result2.error}");
							}
							callback?.Invoke(result2);
						});
					}
					else
					{
						UnityEngine.Debug.LogWarning($"Login - Login Failed, {result1.statusCode} : {result1.error}");
						result.Populate(result1);
						callback?.Invoke(result);
					}
				});
			}
			else 
			{
				result.isSuccessful = false;
				result.statusCode = "200";
				result.error = "User Not Registered";
				UnityEngine.Debug.LogWarning($"Login - Login Failed, {result.statusCode} : {result.error}");
				callback?.Invoke(result);
			}
		}

		/// <summary>
		/// Logout the user.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public static void Logout(Action<ServerResult> callback)
		{
			ApiAssistant.LogoutUser(logoutResult =>
			{
				if (logoutResult.isSuccessful)
				{
					// ServerUser is cleared only on success, so after a failed logout
					// IsUserAuthenticated keeps its previous answer.
					ServerUser = null;
				}
				else
				{
					UnityEngine.Debug.LogWarning(
						$"Logout - Logout User Failed, {logoutResult.statusCode} : {logoutResult.error}");
				}

				callback?.Invoke(logoutResult);
			});
		}

		public static void CheckForSignUp(Action<ServerResult> callback = null)
		{
			// Branch order matters. An unauthenticated user with no registration running starts
			// one. An authenticated user gets success. A registration already running gets
			// "Aborted". With a null callback, the last two cases do nothing.
			if (!IsUserAuthenticated() && !isRegistering) 
			{
				RegisterWithServer(createResult =>
				{
					ServerResult result = new ServerResult().Populate(createResult);
					callback?.Invoke(result);
				});
			}
			else if (IsUserAuthenticated() && callback != null) 
			{
				callback.Invoke(new ServerResult(true, string.Empty, string.Empty));
			}
			else if(isRegistering && callback != null)
			{
				callback.Invoke(new ServerResult(false, "Aborted", "Registration in progress"));
			}
		}

		public static void RegisterWithServer(Action<ServerResult<ServerData.User>> callback)
		{
			if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
				UnityEngine.Debug.Log("UserController - RegisterWithServer()");

			// A second call while registering returns without invoking its callback;
			// CheckForSignUp is the entry point that reports this case to callers.
			if (isRegistering)
				return;
			isRegistering = true;

			VerifyUsername(verifyResult =>
			{
				if (verifyResult.isSuccessful)
				{
					UnityEngine.Debug.Log("ServerAssistant - RegisterWithServer : Verified username, sign up.");
					
					// The name that passed the uniqueness check replaces the local name before
					// Translate copies it into ServerUser.
					if (!string.IsNullOrEmpty(verifyResult.payload))
						UserAssistant.User.Username = verifyResult.payload;
					
					ServerUser = new ServerData.User();
					ServerUser.Translate(UserAssistant.User);
					// The password depends on ServerUser.Username, so it must be derived after
					// Translate has copied the verified name.
					ServerUser.Password = VerifyPassword(ServerUser.Username);
					SignUp(callback);
				}
				else
				{
					isRegistering = false;
					UnityEngine.Debug.LogWarning($"RegisterWithServer - Failed to verify username, {verifyResult.statusCode} : {verifyResult.error}");
					
					if(callback!=null)
						callback.Invoke(new ServerResult<ServerData.User>(false, null, verifyResult.statusCode, verifyResult.error));
				}
			});
		}

		private static void SignUp(Action<ServerResult<ServerData.User>> callback)
		{
			if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
				UnityEngine.Debug.Log("UserController - SignUp()");
			
			

			ApiAssistant.SignUpUser(ServerUser, result =>
			{
				if (result.isSuccessful)
				{
					UserAssistant.User.Translate(ServerUser);
					// A new account starts with empty game state, wallet, support, messages, user
					// info and achievement objects, replacing whatever ServerUser held.
					ServerUser.GameState = new ServerData.GameState();
					ServerUser.Wallet = new ServerData.Wallet();
					ServerUser.Support = new ServerData.Support();
					ServerUser.Messages = new ServerData.Messages
					{
						Unread = new System.Collections.Generic.List<string>()
					};
					ServerUser.UserInfo = new ServerData.UserInfo();
					ServerUser.Achievement = new ServerData.ServerAchievement();
					ServerUser.ModifiedAt = NetManager.Instance.ServerTimeUTC;
					
					// The user and every sub-object get the same ACL: owned by the new user,
					// readable by anyone, with no public write access.
					ServerUser.ACL = new ParseACL(ServerUser) {PublicReadAccess = true, PublicWriteAccess = false};
					
					ServerUser.GameState.ACL = new ParseACL(ServerUser) {PublicReadAccess = true, PublicWriteAccess = false};
					ServerUser.Support.ACL =  new ParseACL(ServerUser) {PublicReadAccess = true, PublicWriteAccess = false};
					ServerUser.Wallet.ACL = new ParseACL(ServerUser) {PublicReadAccess = true, PublicWriteAccess = false};
					ServerUser.UserInfo.ACL = new ParseACL(ServerUser) {PublicReadAccess = true, PublicWriteAccess = false};
					ServerUser.Achievement.ACL = new ParseACL(ServerUser) {PublicReadAccess = true, PublicWriteAccess = false};
					// Cleared before saving because the account already exists on the server, so a
					// failed save does not leave registration marked as running.
					isRegistering = false;
					UserAssistant.Save(true, saveResult =>
					{
						if (!saveResult.isSuccessful)
						{
							UnityEngine.Debug.LogError("ServerAssistant - SignUp() - Save failed, " + saveResult.error);
						}
						// Reports success because the account was created. A failed save shows
						// only through the save's status code and error, which are passed along.
						callback?.Invoke(new ServerResult<ServerData.User>(true, ServerUser, saveResult.statusCode,
							saveResult.error));
					});
				}
				else
				{
					isRegistering = false;
					
					if (Log.Validate(Log.Type.Server, Log.Verbosity.Warning))
						UnityEngine.Debug.LogWarning($"ServerAssistant - SignUp() - Sign up failed, {result.statusCode} : {result.error}");

					callback?.Invoke(new ServerResult<ServerData.User>(false, null, result.statusCode, result.error));
				}
			});
		}

		private static string GenerateUsername()
		{
			if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
				UnityEngine.Debug.Log("UserController - GetUniqueUsername()");
			
			System.Text.StringBuilder sb = new System.Text.StringBuilder(string.Empty);
			const string chars = "123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
			for (int i = 0; i < 10; i++)
			{
				// Random.Range with integer arguments excludes the upper bound, giving indices 0
				// to 34 over the 35 characters: digits 1 to 9 and A to Z.
				int charIndex = UnityEngine.Random.Range(0, chars.Length);
				sb.Append(chars[charIndex]);
			}
			
			return sb.ToString();
		}
		
		private static void VerifyUsername(Action<ServerResult<string>> callback)
		{
			string usernameToVerify = UserAssistant.User.Username;
			
			//If device username is invalid, generate a potentially unique username.
			if (!UserAssistant.IsUsernameVerified())
			{
				// When the stored name fails the local check, a random 10-character name is tried
				// instead.
				usernameToVerify = GenerateUsername();
			}

			if (Log.Validate(Log.Type.Server, Log.Verbosity.Info))
				UnityEngine.Debug.Log("UserController - VerifyUsername() - Verify if username is unique.");
			
			ApiAssistant.CountServerObject("_User", "username", usernameToVerify, result =>
			{
				if (result.isSuccessful)
				{
					int usernameTakenCount = result.payload;
					
					if (usernameTakenCount > 0)
					{
						if (Log.Validate(Log.Type.Server, Log.Verbosity.Info))
							UnityEngine.Debug.Log("UserController - VerifyUsername() - Conflict, generating a new username.");

						// On a clash, a fresh name is written to the local user and the whole
						// check repeats. Retries continue until a name is free or the count query
						// fails.
						UserAssistant.User.Username = GenerateUsername();
						VerifyUsername(callback); //Re call the method with the new username, try again.
					}
					else
					{
						if (Log.Validate(Log.Type.Server, Log.Verbosity.Info))
							UnityEngine.Debug.Log("UserController - VerifyUsername() - Unique.");
						
						callback?.Invoke(new ServerResult<string>(true, usernameToVerify, string.Empty, string.Empty));
					}
				}
				else
				{
					if(Log.Validate(Log.Type.Server, Log.Verbosity.Warning))
						UnityEngine.Debug.LogWarning("UserController - VerifyUsername() - Failed, " + result.error);

					// A failed count query ends the check with the query's status and error;
					// RegisterWithServer then clears isRegistering.
					callback?.Invoke(new ServerResult<string>(false, usernameToVerify, result.statusCode, result.error));
				}
			});
		}

		private static string VerifyPassword(string stringToVerify)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			int seed = 7;
			// Example: username "AB" gives a seed of 7 + 65 + 66 = 138. The same username always
			// yields the same seed and therefore the same 10 characters.
			for(int i=0; i<stringToVerify.Length; i++)
			{
				seed += stringToVerify[i];
			}
			// Seeds Unity's global random generator, which GenerateUsername and every other Random
			// caller share. It is reseeded from server time afterwards so later draws do not
			// follow this fixed sequence.
			UnityEngine.Random.seed = seed;

			const string chars = "123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

			for (int i = 0; i < 10; i++)
			{
				int charIndex = UnityEngine.Random.Range(0, chars.Length);
				sb.Append(chars[charIndex]);
			}
			UnityEngine.Random.seed = (int)NetManager.Instance.ServerTimeUTC.Ticks;
			
			return sb.ToString();
		}
		
		#endregion

		#region Save & Load

		/// <summary>
		/// Fetches the user data before or after setting the User.
		/// Usage: 
		///	ServerAssistant.Login(()=> { ServerAssistant.FetchUserData(() => {  }); });
		/// </summary>
		/// <param name="callback">Callback.</param>
		public static void FetchUserData(Action<ServerResult<ServerData.User>> callback)
		{
			if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
				UnityEngine.Debug.Log("UserController - FetchUserData()");

			// Without an authenticated ServerUser the fetch is not attempted, and the callback
			// gets status "NotAuthenticated".
			if (IsUserAuthenticated())
			{
				ApiAssistant.FetchUser("username", ServerUser.Username, result =>
				{
					if (!result.isSuccessful)
					{
						if (Log.Validate(Log.Type.Server, Log.Verbosity.Warning))
						{
							UnityEngine.Debug.LogWarning(
								$"FetchUserData() - User data fetch failed, {result.statusCode} : {result.error}");
						}
					}

					callback?.Invoke(result);
				}, 10);
			}
			else
			{
				UnityEngine.Debug.LogError("ServerAssistant - FetchUserData() : Failed to fetch user data, not authenticated.");
				
				if (callback != null)
					callback.Invoke(new ServerResult<ServerData.User>(false, null, "NotAuthenticated", "User is not authenticated, cannot FetchUserData"));
			}
		}

		public static void TranslateServerObjects(Action<ServerResult> callback)
		{
			FetchUserData(fetchResult =>
			{
				ServerResult result = new ServerResult();
				if (fetchResult.isSuccessful)
				{
					ServerData.User srvUser = fetchResult.payload;

					// Each part is copied only if the server sent it; a missing part leaves the
					// local copy unchanged.
					if (srvUser.GameState != null)
						UserAssistant.User.GameState.Translate(srvUser.GameState);
					if(srvUser.Wallet!=null)
						UserAssistant.User.Wallet.Translate(srvUser.Wallet);
					if(srvUser.Support!=null)
						UserAssistant.User.Support.Translate(srvUser.Support);
					if(srvUser.Messages!=null)
						UserAssistant.User.Messages.Translate(srvUser.Messages);
					if(srvUser.UserInfo!=null)
						UserAssistant.User.UserInfo.Translate(srvUser.UserInfo);
					if(srvUser.Achievement!=null)
						UserAssistant.User.Achievement.Translate(srvUser.Achievement);
					result.isSuccessful = true;
				}
				else
				{
					UnityEngine.Debug.LogWarning($"ServerAssistant - Failed To Translate Server Objects, {fetchResult.statusCode} : {fetchResult.error}");
					result.Populate(fetchResult);
				}

				// The callback is invoked without a null check, so callers must pass one.
				callback.Invoke(result);
			});
		}

		public static void Save(Action<ServerResult> callback)
		{
			// Copies the local user into ServerUser before saving, so ServerUser must already be
			// set by login, registration or GetCurrentUser.
			ServerUser.Populate(UserAssistant.User);

			ApiAssistant.SaveUser(ServerUser, result =>
			{
				// Calls SetSkipBackup on the Parse settings file after every save attempt,
				// successful or not.
				BackupFlagManager.SetSkipBackup(Application.persistentDataPath + "/Parse.settings");
				
				if (callback != null)
				{
					ServerResult res = new ServerResult();
					// A success result is built fresh, so the API reply's status code and error
					// are dropped. A failure passes the API reply through unchanged.
					if (result.isSuccessful)
						res.isSuccessful = true;
					else
						res = result;
					callback.Invoke(res);
				}
			}, 10);
		}
        #endregion

        /// <summary>
        /// Check FenreNix social network id
        /// </summary>
        /// <param name="socialNetworkId">FenreNix social network id</param>
        /// <param name="callback">Callback check result</param>
        public static void CheckFenreNixId(string socialNetworkId,Action<ServerResult<ServerData.User>> callback)
        {
            if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
                UnityEngine.Debug.Log("UserController - CheckFenreNixId : " + socialNetworkId);

            ApiAssistant.FetchUser("socialNetworkId", socialNetworkId, result =>
            {
                

                // ObjectNotFound and InvalidSessionToken are turned into success and recorded
                // through UserLogAssistant.SaveGLogReg. Any other failure is only logged and
                // passed on as a failure.
                if (result.isSuccessful == false)
                {
                    if (result.statusCode != "ObjectNotFound" && result.statusCode != "InvalidSessionToken")
                    {
                        UnityEngine.Debug.LogWarning(
                            $"CheckFenreNix - Fetch social user failed, {result.statusCode} : {result.error}");
                    }
                    else
                    {
                        result.isSuccessful = true;
                        UserLogAssistant.SaveGLogReg(socialNetworkId);
                    }
                }
                else
                {
                    UnityEngine.Debug.Log("User fetched: " + result.payload.Username);
                    
                }
                
                if (callback != null)
                {
                    callback(result);
                }   

            }, 10);
        }




        /// <summary>
        /// Check facebook social network id
        /// </summary>
        /// <param name="socialNetworkId">facebook social network id</param>
        /// <param name="callback">Callback check result</param>
        public static void CheckFacebookId(string socialNetworkId, Action<ServerResult<ServerData.User>> callback)
        {
            if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
                UnityEngine.Debug.Log("UserController - CheckFacebookId : " + socialNetworkId);

            ApiAssistant.FetchUser("socialNetworkId", socialNetworkId, result =>
            {
                if (result.isSuccessful == false)
                {
                    // Unlike CheckFenreNixId, only ObjectNotFound is turned into success, and
                    // nothing is recorded for it.
                    if (result.statusCode != "ObjectNotFound")
                    {
                        UnityEngine.Debug.LogWarning(
                            $"CheckFacebookId - Fetch social user failed, {result.statusCode} : {result.error}");
                    }
                    else
                    {
                        result.isSuccessful = true;
                    }
                }
                else
                {
                    UnityEngine.Debug.Log("User fetched: " + result.payload.Username);
                }

                if (callback != null)
                {
                    callback(result);
                }

            }, 10);
        }

    }
}
