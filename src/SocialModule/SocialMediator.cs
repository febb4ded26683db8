/*
 * Places the bot network and server, and the FenreNix network and hosted server, into primary and
 * secondary slots, and switches them at init, at login and at logout. Each switch clears the
 * friend and message caches so that they reload for the new primary network.
 */
using System;
using LANTAVAN.Server;
using UnityEngine;

namespace SocialModule
{
    /// <summary>
    /// Chooses which network and server are active. The bot pair is the default, and the hosted
    /// pair is used once logged in to FenreNix.
    /// </summary>
    public static class SocialMediator
    {
        /// <summary>
        /// These stay null until Init runs ChangeServer; the secondary slots remain null while the
        /// bot pair is primary.
        /// </summary>
        public static SocialNetwork PrimaryNetwork = null;
        public static SocialNetwork SecondaryNetwork = null;
        public static ISocialServer PrimaryServer;
        public static ISocialServer SecondaryServer;

        public static GameService GameService = new GameService(new MockGameService());

        public static SocialNetwork FenreNixNetwork = new SocialNetwork(new FenreNixSocialNetwork());
        public static SocialNetwork BotNetwork = new SocialNetwork(new BotSocialNetwork());

        public static ISocialServer HostedServer = new SocialAssistant();
        public static ISocialServer BotServer = new BotSocialServer();

        public static void Init(Action<Result> callback)
        {
            ChangeServer(false);

            // The bot network is set up first so there is a working network even if FenreNix never
            // comes up.
            BotNetwork.Init((Result botResult) =>
            {
                // The bot result is not used: the caller receives the FenreNix result, and the
                // hosted pair becomes primary only if FenreNix initialised and is already logged
                // in.
                FenreNixNetwork.Init(
                (Result FenreNixResult) =>
                {
                    if (FenreNixResult.Succeeded && FenreNixNetwork.IsLoggedIn)
                    {
                        ChangeServer(true);
                    }

                    if (callback != null)
                    {
                        callback(FenreNixResult);
                    }
                });
            });
        }

        /// <summary>
        /// Initialises FenreNix before logging in; if initialisation fails, the callback gets that
        /// result with a null user and no login is tried.
        /// </summary>
        public static void LoginToFenreNix(Action<Result, ISocialUser> callback)
        {
            FenreNixNetwork.Init((Result result) =>
            {
                if (result.Succeeded)
                {
                    FenreNixNetwork.Login((Result lResut, ISocialUser user) =>
                    {
                        // Switching to the hosted pair depends on being logged in after the login
                        // call; the login result and the user are passed on unchanged.
                        if (result.Succeeded && FenreNixNetwork.IsLoggedIn)
                        {
                            ChangeServer(true);
                        }

                        if (callback != null)
                        {
                            callback(lResut, user);
                        }
                    });
                }
                else if (callback != null)
                {
                    callback(result, null);
                }
            });
        }

        public static void LogoutOfFenreNix()
        {
            FenreNixNetwork.Logout();
            ChangeServer(false);
        }

        /// <summary>
        /// On FenreNix the bot pair becomes secondary so that bot users still resolve; on the bot
        /// pair there is no secondary.
        /// </summary>
        private static void ChangeServer(bool toFenreNix)
        {
            //Social Network
            PrimaryNetwork = toFenreNix ? FenreNixNetwork : BotNetwork;
            PrimaryServer = toFenreNix ? HostedServer : BotServer;
            SecondaryNetwork = toFenreNix ? BotNetwork : null;
            SecondaryServer = toFenreNix ? BotServer : null;
            // The caches are cleared after the slots change, so MessageMediator reloads from the
            // new network's file.
            FriendMediator.Clear();
            MessageMediator.Clear();
        }

        public static bool LoggedInToFenreNix()
        {
            // Returns false before Init or while FenreNix is uninitialised. Otherwise it requires
            // the primary service not to be a mock, the primary network to be logged in, and the
            // ChefSDK instance to report a login.
            if (PrimaryNetwork == null || !FenreNixNetwork.Initialised)
            {
                return false;
            }

            return !(PrimaryNetwork.Service is MockSocialNetwork) && PrimaryNetwork.IsLoggedIn && ChefSDK.GetInstance().hasLogin();
        }

        public static void RetrieveProfilePicture(ISocialUser user, Action<Result, Texture2D> callback)
        {
            // A user from the non-primary network, such as a bot friend while on FenreNix, is served
            // by the secondary network.
            if (user.NetworkAssociation == PrimaryNetwork.NetworkName)
            {
                PrimaryNetwork.RetrieveProfilePicture(user, callback);
            }
            else if (SecondaryNetwork != null)
            {
                SecondaryNetwork.RetrieveProfilePicture(user, callback);
            }
            else if (callback != null)
            {
                // A user whose network is neither primary nor secondary gets a result carrying the
                // text Unknown network and a null texture.
                callback(new Result("Unknown network", string.Empty), null);
            }
        }
    }
}
