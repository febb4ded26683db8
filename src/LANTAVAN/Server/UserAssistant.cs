/*
 * Holds the single current user for the client and keeps its LocalUser file and server copy in
 * step. Login either loads the LocalUser file and reconciles it with the server by ModifiedAt, or
 * generates an offline placeholder user; both paths end in LoginComplete, which records device
 * support info. CheckFenreNix and CheckFacebook turn a social-network id into one outcome: switch
 * accounts, reload, hand back another account, link the id, or register a fresh user. Save writes
 * to disk when the user changed or is stale, and syncs with the server when forced or when local
 * edits are old enough. Every path that takes user data from the server raises UserUpdatedEvent
 * afterwards.
 */
#region Imports

using System;

using UnityEngine;

using NetManager = BraleTix.Net.NetManager;

using ServerData = LANTAVAN.Server.Core.ServerData;
using LocalData = LANTAVAN.Server.Core.LocalData;
using LANTAVAN.Utilities;

#endregion //Imports


namespace LANTAVAN.Server
{
	public static class UserAssistant
	{
        #region Public properties

        public delegate void UserUpdate();

        /// <summary>
        /// Raised after User is replaced or updated from server data; it is not raised when User is
        /// read from disk or generated locally.
        /// </summary>
        public static event UserUpdate UserUpdatedEvent;

        public static bool IsNotificationOn = true;

        /// <summary>
        /// Null until Login assigns it through Load or GenerateLocalUser; Save answers a null user
        /// with NULL_USER_RESULT.
        /// </summary>
        public static LocalData.User User { get; private set; }

        #endregion //Public properties


        #region Public methods
        #region Public predicate methods

        /// <summary>
        /// False for both placeholder names: the offline one set by GenerateLocalUser and the
        /// uninitialized one. Load fetches from the server only when this and IsUserAuthenticated
        /// are both true.
        /// </summary>
        public static bool IsUsernameVerified()
		{
			return User.Username != "OFFLINEUSER" && User.Username != "NotIntialized";
		}

		/// <summary>
		/// Signed up means only that a LocalUser file exists on disk, not that the server knows the
		/// account.
		/// </summary>
		public static bool IsUserSignedUp()
		{
			return FileIO.FileExists("LocalUser", string.Empty);
		}

		/// <summary>
		/// Save uses this to decide whether a server sync may run without being forced.
		/// </summary>
		public static bool IsUserAuthenticated()
		{
			return ServerAssistant.IsUserAuthenticated();
		}

		/// <summary>
		/// Both link checks test the same SocialNetworkId field, so a user linked through either
		/// network counts as linked for both.
		/// </summary>
		public static bool IsLinkedWithFacebook()
		{
			return !string.IsNullOrEmpty(User.SocialNetworkId);
		}

		public static bool IsLinkedWithFenreNix()
		{
			return !string.IsNullOrEmpty(User.SocialNetworkId);
		}

		#endregion //Public predicate methods

		#region Public server interaction methods

		/// <summary>
		/// The caller's callback always runs inside LoginComplete, so support info is recorded
		/// before the caller resumes. A failed load is only logged and then passed through, and
		/// User keeps the copy read from disk.
		/// </summary>
		public static void Login(Action<ServerResult> callback)
		{
			if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
			{
				Debug.Log("UserController - Login()");
			}

			if (IsUserSignedUp())
			{
				// Called before Load, and its return value is not used here.
				ServerAssistant.GetCurrentUser();
                Load(result =>
				{
					if (!result.isSuccessful)
					{
						Debug.LogWarning(string.Format("UserAssistant - Login() : Failed to fetch user data: {0} : {1}",
							result.statusCode, result.error));
					}

                LoginComplete(() =>
						{
							if (callback != null)
							{
								callback(result);
							}
						});
				});
			}
			else
			{
				// No LocalUser file: start with an offline placeholder user, call Save on it, and
				// report success with empty status and error.
				GenerateLocalUser();
				LoginComplete( () =>
						{
							if (callback != null)
							{
								callback(new ServerResult(true, string.Empty, string.Empty));
							}
						});
			}
		}

		/// <summary>
		/// SupportAssistant.Login reads UserAssistant.User, so this must run only after User has
		/// been assigned on both Login paths.
		/// </summary>
		private static void LoginComplete(Action callback)
		{
			if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
			{
				Debug.Log("UserController - LoginComplete()");
			}
			SupportAssistant.Login();
			if (callback != null)
			{
				callback();
			}
		    

		}

		private static void GenerateLocalUser()
		{
			if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
			{
				Debug.Log("GenerateLocalUser() : Create a local user.");
			}
			User = Constants.INITIAL_USER;
			User.Username = "OFFLINEUSER";

			Save();
		}

		/// <summary>
		/// Logs in as altUser and, on success, merges the server payload into the current User via
		/// Translate. It keeps altUser's username and the server's social id, raises the update
		/// event, then forces a server save. The callback receives the login result, not the save
		/// result.
		/// </summary>
		public static void LocalConflict(LocalData.User altUser, Action<ServerResult> callback)
		{
			ServerResult result = new ServerResult();
			ServerAssistant.Login(altUser, loginResult =>
			{
				result.Populate(loginResult);
				if (loginResult.isSuccessful)
				{
					User.Translate(loginResult.payload);
					User.Username = altUser.Username;
					User.SocialNetworkId = loginResult.payload.SocialNetworkId;
					if (UserUpdatedEvent != null)
					{
						UserUpdatedEvent();
					}

					Save(true, saveResult =>
					{
						if (callback != null)
						{
							callback(result);
						}
					});
				}
				else
				{
					Debug.LogWarning(string.Format("OverwriteUser - Login failed, {0} : {1}",
						loginResult.statusCode, loginResult.error));
					if (callback != null)
					{
						callback(result);
					}
				}
			});
		}

		/// <summary>
		/// Unlike LocalConflict, the server copy replaces User outright with a new object and
		/// nothing is saved here, so the LocalUser file is unchanged until a later Save.
		/// </summary>
		public static void ServerConflict(LocalData.User altUser, Action<ServerResult> callback)
		{
			ServerResult result = new ServerResult();
			ServerAssistant.Login(altUser, loginResult =>
                {
				result.Populate(loginResult);
				if (loginResult.isSuccessful)
				{
                        User = new LocalData.User(loginResult.payload);
                        SupportAssistant.Record();
					if (UserUpdatedEvent != null)
					{
						UserUpdatedEvent();
					}
					if (callback != null)
					{
						callback(result);
					}
				}
				else
				{
					Debug.LogWarning(string.Format("FetchUser - Login failed, {0} : {1}",
						loginResult.statusCode, loginResult.error));
					if (callback != null)
					{
						callback(result);
					}
				}
			});
		}

        /// <summary>
        /// Resolves a FenreNix login: switch to the account owning the id, reload the same account,
        /// offer the other account to the caller, link the id to this user, or start a new user.
        /// </summary>
        public static void CheckFenreNix(
            string socialNetworkId,
            Action<ServerResult<LocalData.User>> callback)
		{
			if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
			{
				Debug.Log("UserController - CheckFenreNix()");
			}
            // One result object is filled by whichever branch runs; payload holds an account only
            // in the branch that hands an existing account back to the caller.
            var result = new ServerResult<LocalData.User>();

			// Offline: report NO_CONNECTION_RESULT without contacting the server.
			if (Reachability.IsReachable(false))
			{
				ServerAssistant.CheckFenreNixId(socialNetworkId, serverResult =>
				{
					if (serverResult.isSuccessful)
					{
						// A non-null payload means the server already has an account for this id.
						if (serverResult.payload != null)
						{
							// A valid payload is used as a full account. An invalid one
							// contributes only its username, and the conflict goes through
							// LocalConflict.
							if (serverResult.payload.IsValid())
							{
                                LocalData.User altUser = new LocalData.User(serverResult.payload);
								// The current user is linked to a different id: log out, then log
								// in as the account owning this id and replace User with it.
								if (IsLinkedWithFenreNix() && socialNetworkId != User.SocialNetworkId)
								{
									// The login runs only after a successful logout; if logout
									// fails, User is left as it was and the logout result is
									// returned.
									ServerAssistant.Logout(logoutResult =>
									{
										if (logoutResult.isSuccessful)
										{
                                            ServerAssistant.Login(altUser,
												loginResult =>
												{
													if (loginResult.isSuccessful)
													{
                                                        result.isSuccessful = true;
                                                        User = new LocalData.User(loginResult.payload);
														if (UserUpdatedEvent != null)
														{
															UserUpdatedEvent();
														}
													}
													else
													{
														result.isSuccessful = false;
                                                        result.statusCode = loginResult.statusCode;
                                                        result.error = loginResult.error;
													}
                                                    result.payload = null;
													if (callback != null)
													{
                                                        callback(result);
													}
												});
										}
										else
										{
											Debug.LogWarning(string.Format("CheckFenreNix - Logout failed when attempting to switch users, {0} : {1}",
                                                logoutResult.statusCode, logoutResult.error));
                                            result.Populate(logoutResult);
											if (callback != null)
											{
                                                callback(result);
											}
										}
									});
								}
								else if (IsLinkedWithFenreNix() && socialNetworkId == User.SocialNetworkId)
								{
                                    // Same id as the current user: reload from disk and reconcile
                                    // with the server instead of switching accounts.
                                    Load(loadResult => {
                                        result.Populate(loadResult);
                                        result.payload = null;
                                        if ( callback != null ) {
                                            callback(result );
                                        }
                                    });
								}
								else
								{
                                    // The current user is not linked: the found account is
                                    // returned in payload and User is not changed.
                                    result.payload = altUser;
									result.isSuccessful = true;
									if (callback != null)
									{
                                        callback(result);
									}
								}
							}
							else
							{
                                // Only the username is carried into the temporary user;
                                // LocalConflict logs in with it and merges the server data into
                                // the current User.
                                LocalData.User altUser = new LocalData.User();
                                altUser.Username = serverResult.payload.Username;
                                LocalConflict(altUser, onResolved => {
                                    result.Populate(onResolved);
                                    result.payload = null;
                                    if (callback != null) {
                                        callback(result);
                                    }
                                });
							}
						}
						else if (!IsLinkedWithFenreNix())
						{
							// No account has this id and the user is unlinked: set the id in
							// memory only, then run CheckForSignUp and return its result.
							LinkFenreNix(socialNetworkId);
                            ServerAssistant.CheckForSignUp(signUpResult => {
                                result.Populate(signUpResult);
                                result.payload = null;
                                if ( callback != null ) {
                                    callback(result);
                                }
                            });
						}
						else if (IsLinkedWithFenreNix() && socialNetworkId == User.SocialNetworkId)
						{
                            // The id is already this user's but no account was found for it on the
                            // server: force a server save so the link is sent.
                            Save(true, saveResult => {
                                result.Populate(saveResult);
                                result.payload = null;
                                if (callback != null) {
                                    callback(result);
                                }
                            });
						}
						else
						{
							// Linked to another id with no account for this one: GenerateLocalUser
							// runs before Logout, so even a failed logout leaves the placeholder
							// user in place without the new id. On success the id is set and a new
							// server account is registered.
							GenerateLocalUser();
							ServerAssistant.Logout(logoutResult =>
							{
								if (logoutResult.isSuccessful)
								{
									User.SocialNetworkId = socialNetworkId;
									ServerAssistant.RegisterWithServer(createResult =>
									{
										if (createResult.isSuccessful)
										{
											result.isSuccessful = true;
											// Translate merges the newly created server record
											// into the freshly generated user.
											User.Translate(createResult.payload);
											if (UserUpdatedEvent != null)
											{
												UserUpdatedEvent();
											}
										}
										else
										{
											result.isSuccessful = false;
                                            result.statusCode = createResult.statusCode;
                                            result.error = createResult.error;
										}
                                        result.payload = null;
										if (callback != null)
										{
											callback(result);
										}
									});
								}
								else
								{
                                    result.isSuccessful = false;
                                    result.payload = null;
									if (callback != null)
									{
                                        callback(result);
									}
								}
							});
						}
					}
					else
					{
						// The lookup itself failed: copy status and error, and leave payload at
						// its default.
						result.isSuccessful = false;
                        result.statusCode = serverResult.statusCode;
                        result.error = serverResult.error;
						if (callback != null)
						{
                            callback(result);
						}
					}
				});
			}
			else
			{
                result.Populate(Constants.NO_CONNECTION_RESULT);
				result.payload = null;
				if (callback != null)
				{
                    callback(result);
				}
			}
		}

		/// <summary>
		/// Sets only the in-memory field; it reaches disk or server only through a later Save.
		/// </summary>
		private static void LinkFenreNix(string socialNetworkId)
		{
			User.SocialNetworkId = socialNetworkId;
		}

        /// <summary>
        /// Same flow as CheckFenreNix for a Facebook id, using the Facebook link check in the first
        /// and unlinked branches.
        /// </summary>
        public static void CheckFacebook(
            string socialNetworkId,
            Action<ServerResult<LocalData.User>> callback)
		{
			if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
			{
				Debug.Log("UserController - CheckFacebook()");
			}
            var result = new ServerResult<LocalData.User>();

			if (Reachability.IsReachable(false))
			{
				ServerAssistant.CheckFacebookId(socialNetworkId, serverResult =>
				{
					if (serverResult.isSuccessful)
					{
						if (serverResult.payload != null)
						{
							if (serverResult.payload.IsValid())
							{
                                LocalData.User altUser = new LocalData.User(serverResult.payload);
								// Because both link checks read SocialNetworkId, each branch here
								// picks the same outcome as the matching branch in CheckFenreNix
								// for the same user state.
								if (IsLinkedWithFacebook() && socialNetworkId != User.SocialNetworkId)
								{
									ServerAssistant.Logout(logoutResult =>
									{
										if (logoutResult.isSuccessful)
										{
                                            ServerAssistant.Login(altUser,
												loginResult =>
												{
													if (loginResult.isSuccessful)
													{
                                                        result.isSuccessful = true;
                                                        User = new LocalData.User(loginResult.payload);
														if (UserUpdatedEvent != null)
														{
															UserUpdatedEvent();
														}
													}
													else
													{
														result.isSuccessful = false;
                                                        result.statusCode = loginResult.statusCode;
                                                        result.error = loginResult.error;
													}
                                                    result.payload = null;
													if (callback != null)
													{
                                                        callback(result);
													}
												});
										}
										else
										{
											Debug.LogWarning(string.Format("CheckFacebook - Logout failed when attempting to switch users, {0} : {1}",
                                                logoutResult.statusCode, logoutResult.error));
                                            result.Populate(logoutResult);
											if (callback != null)
											{
                                                callback(result);
											}
										}
									});
								}
								else if (IsLinkedWithFenreNix() && socialNetworkId == User.SocialNetworkId)
								{
                                    Load(loadResult => {
                                        result.Populate(loadResult);
                                        result.payload = null;
                                        if ( callback != null ) {
                                            callback(result );
                                        }
                                    });
								}
								else
								{
                                    result.payload = altUser;
									result.isSuccessful = true;
									if (callback != null)
									{
                                        callback(result);
									}
								}
							}
							else
							{
                                LocalData.User altUser = new LocalData.User();
                                altUser.Username = serverResult.payload.Username;
                                LocalConflict(altUser, onResolved => {
                                    result.Populate(onResolved);
                                    result.payload = null;
                                    if (callback != null) {
                                        callback(result);
                                    }
                                });
							}
						}
						else if (!IsLinkedWithFacebook())
						{
							// As in CheckFenreNix: link the id in memory only and return the
							// CheckForSignUp result.
							LinkFacebook(socialNetworkId);
                            ServerAssistant.CheckForSignUp(signUpResult => {
                                result.Populate(signUpResult);
                                result.payload = null;
                                if ( callback != null ) {
                                    callback(result);
                                }
                            });
						}
						else if (IsLinkedWithFenreNix() && socialNetworkId == User.SocialNetworkId)
						{
                            Save(true, saveResult => {
                                result.Populate(saveResult);
                                result.payload = null;
                                if (callback != null) {
                                    callback(result);
                                }
                            });
						}
						else
						{
							// As in CheckFenreNix, the placeholder user replaces User before
							// Logout, whether or not the logout then succeeds.
							GenerateLocalUser();
							ServerAssistant.Logout(logoutResult =>
							{
								if (logoutResult.isSuccessful)
								{
									User.SocialNetworkId = socialNetworkId;
									ServerAssistant.RegisterWithServer(createResult =>
									{
										if (createResult.isSuccessful)
										{
											result.isSuccessful = true;
											User.Translate(createResult.payload);
											if (UserUpdatedEvent != null)
											{
												UserUpdatedEvent();
											}
										}
										else
										{
											result.isSuccessful = false;
                                            result.statusCode = createResult.statusCode;
                                            result.error = createResult.error;
										}
                                        result.payload = null;
										if (callback != null)
										{
											callback(result);
										}
									});
								}
								else
								{
                                    result.isSuccessful = false;
                                    result.payload = null;
									if (callback != null)
									{
                                        callback(result);
									}
								}
							});
						}
					}
					else
					{
						result.isSuccessful = false;
                        result.statusCode = serverResult.statusCode;
                        result.error = serverResult.error;
						if (callback != null)
						{
                            callback(result);
						}
					}
				});
			}
			else
			{
                result.Populate(Constants.NO_CONNECTION_RESULT);
				result.payload = null;
				if (callback != null)
				{
                    callback(result);
				}
			}
		}

		private static void LinkFacebook(string socialNetworkId)
		{
			User.SocialNetworkId = socialNetworkId;
		}

		/// <summary>
		/// Disk writes happen when the save is forced, when the user reports changes, or when
		/// ModifiedAt is more than UserSaveInterval seconds past UpdatedAt, the last server sync.
		/// For example, with UpdatedAt at 100 s, ModifiedAt at 250 s and an interval of 60, 150
		/// &gt; 60 triggers a save. The callback is either invoked here or handed on to
		/// ServerAssistant.Save or CheckForSignUp.
		/// </summary>
		public static void Save(bool forceServerSave = false, Action<ServerResult> callback = null)
		{
			if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
			{
				Debug.Log("UserAssistant - Save()");
			}

			ServerResult result = new ServerResult(true, string.Empty, string.Empty);

			if (User == null)
			{
				if (callback != null)
				{
					callback(Constants.NULL_USER_RESULT);
				}
				return;
			}

			// Do not save User data if User object is unchanged. Note: if we force a server save, we must force a local save as well
			if (forceServerSave || User.HasChanges() ||
				(User.UpdatedAt != null && User.ModifiedAt - (DateTime)User.UpdatedAt > TimeSpan.FromSeconds(ConfigAssistant.UserSaveInterval)))
			{
				// Captured before SaveToDisk, which overwrites ModifiedAt with the current server
				// time; the sync check below measures age from this earlier stamp.
				DateTime firstModified = User.ModifiedAt;

				// Save local User
				SaveToDisk();

				bool forceSync = false;

				// If we force a server save, we must check to sign up user concurrently
				if (IsUserAuthenticated() || forceServerSave)
				{
					// This if has no braces and governs the whole if/else below. When offline,
					// forceSync stays false and the caller gets the success result without any
					// server call.
					if (Reachability.IsReachable(false))
					if (!forceServerSave)
					{
						TimeSpan syncThreshold = TimeSpan.FromSeconds(ConfigAssistant.UserSaveInterval);
						// For example, with an interval of 60 s and a last modification 90 s
						// before the current server time, 90 > 60, so the user is synced.
						if (NetManager.Instance.ServerTimeUTC - firstModified > syncThreshold)
						{
							if (Log.Validate(Log.Type.Server, Log.Verbosity.Info))
							{
								Debug.Log("UserAssistant - Save() : User requires server sync, differences detected with LocalUser.");
							}
							forceSync = true;
						}
					}
					else
					{
						// Forced save for a user not yet authenticated: pass the caller's callback
						// to CheckForSignUp instead of saving, unless a registration is already
						// running.
						if (!IsUserAuthenticated() && !ServerAssistant.isRegistering)
						{
							ServerAssistant.CheckForSignUp(callback);
							return;
						}
						forceSync = true;
					}

					// While a registration is in progress, no server save starts and success is
					// reported.
					if (forceSync && !ServerAssistant.isRegistering)
					{
						// Save to Server
						ServerAssistant.Save( serverResult =>
						{
							if (!serverResult.isSuccessful)
							{
								Debug.LogWarning("UserAssistant - Save() : Failed to sync user with server, " + serverResult.error);
							}
							else
							{
								// Records the sync point that the staleness check at the top of
								// Save compares ModifiedAt against.
								User.UpdatedAt = User.ModifiedAt;
							}
							if (callback != null)
							{
								callback(serverResult);
							}
						});
					}
					else if (callback != null)
					{
						callback(result);
					}
				}
				else
				{
					if (callback != null)
					{
						callback(result);
					}
				}
			}
			else
			{
				if (Log.Validate(Log.Type.Server, Log.Verbosity.Info))
				{
					Debug.Log("UserAssistant - Save() : User does not require saving as no changes were detected.");
				}
				if (callback != null)
				{
					callback(result);
				}
			}
		}

		/// <summary>
		/// Writes the file that IsUserSignedUp checks for and Load reads. ModifiedAt is stamped
		/// before serializing so the file carries the save time. Changes are cleared only after the
		/// write, so HasChanges stays true if the write never happens.
		/// </summary>
		private static void SaveToDisk()
		{
			SupportAssistant.Record();

			// Cache timestamp of save action
			User.ModifiedAt = NetManager.Instance.ServerTimeUTC;

			// Write file to disk
			FileIO.WriteToDisk(Obfuscator.Obfuscate(FileIO.SerializeToBytes(User)), "LocalUser");

			User.ClearChanges();
		}

        /// <summary>
        /// Always replaces User with the LocalUser file first. If online, authenticated and not a
        /// placeholder name, it reconciles with the server by comparing ModifiedAt, and the newer
        /// side wins. Otherwise the disk copy is kept and success is reported.
        /// </summary>
        private static void Load(Action<ServerResult> callback)
        {
            if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
            {
                Debug.Log("UserController - Load()");
            }
		
            ServerResult result = new ServerResult {isSuccessful = true};

            // Reverses the steps in SaveToDisk: read the bytes, undo the encoding, then
            // deserialize into a new User.
            User = FileIO.Deserialize<LocalData.User>(Obfuscator.DeObfuscate(FileIO.ReadFromDisk<byte[]>("LocalUser")));

            if (Reachability.IsReachable(false))
            {
                if (IsUserAuthenticated() && IsUsernameVerified())
                {		
                    if (Log.Validate(Log.Type.Server, Log.Verbosity.Info))
                    {
                        Debug.Log("UserController - Load(): LocalUser modifiedAt: " + User.ModifiedAt);
                    }

                    ServerAssistant.FetchUserData(fetchResult =>
                    {
                        if (fetchResult.isSuccessful)
                        {
                            // Compare fetched user data with local user data to check for updates using ModifiedAt timestamp
                            DateTime serverModifiedAt = fetchResult.payload.ModifiedAt;
                            if (Log.Validate(Log.Type.Server, Log.Verbosity.Info))
                            {
                                Debug.Log("UserController - Load() : ServerUser modifiedAt: " + serverModifiedAt);
                            }

                            //If ModifiedAt values match, no change to user occurred since last login, no merge needed
                            int modifiedAtCompare = DateTime.Compare(serverModifiedAt, User.ModifiedAt);

                            // The server copy is newer: adopt it, recompute life restore from its
                            // ModifiedAt, notify listeners, then save it.
                            if(modifiedAtCompare > 0)        
                            {
                                if (Log.Validate(Log.Type.Server, Log.Verbosity.Info))
                                {
                                    Debug.Log("UserController - Load() : Use fetched user server data,");
                                }
                                User = new LocalData.User(fetchResult.payload);
					
                                LifeTracker.CalculateLifeRestore(User.ModifiedAt);
					
                                // Notify listeners of user update
                                if (UserUpdatedEvent != null)
                                {
                                    UserUpdatedEvent();
                                }

                                // Save user to disk and server
                                Save();

                                // Save above is called without a callback, so this reports the
                                // fetch result without waiting for that save.
                                result.Populate(fetchResult);
                                if (callback != null)
                                {
                                    callback(result);
                                }
                            }
                            else if (modifiedAtCompare < 0)
                            {
                                // else if ModifiedAt of LocalUser is newer, client has newer data. Sent to server
                                if (Log.Validate(Log.Type.Server, Log.Verbosity.Info))
                                {
                                    Debug.Log("UserController - Load() : Update server user data.");
                                }
						
                                // The local copy is newer: push it and return the save result;
                                // unlike Save, this path does not update UserAccessedAt or
                                // UpdatedAt.
                                ServerAssistant.Save( saveResult =>
                                {
                                    if (!saveResult.isSuccessful)
                                    {
                                        Debug.LogWarning(string.Format("UserAssistant - Load() : Failed to update server user, {0} : {1}",
                                            saveResult.statusCode, saveResult.error));
                                    }
                                    if (callback != null)
                                    {
                                        callback(saveResult);
                                    }
                                });
                            }
                            else
                            {
                                // Equal timestamps mean nothing changed on either side, so no
                                // merge or upload is done.
                                if (Log.Validate(Log.Type.Server, Log.Verbosity.Info))
                                {
                                    Debug.Log("UserController - Load() : Do not fetch user server data.");
                                }
                                result.isSuccessful = true;
                                if (callback != null)
                                {
                                    callback(result);
                                }
                            }
                        }
                        else
                        {
                            if (Log.Validate(Log.Type.Server, Log.Verbosity.Error))
                            {
                                Debug.LogError(string.Format("UserController - Load() : Failed to load server data, {0} : {1}",
                                    fetchResult.statusCode, fetchResult.error ));
                            }
                            // A fetch failure is passed through while User keeps the copy read
                            // from disk.
                            result.Populate(fetchResult);
                            if (callback != null)
                            {
                                callback(result);
                            }
                        }
                    });
                }
                else
                {
                    if (callback != null)
                    {
                        callback(result);
                    }
                }
            }
            else
            {
                if (callback != null)
                {
                    callback(result);
                }
            }
        }
        #endregion // Public server interaction methods
        #endregion // Public methods
    }
}
