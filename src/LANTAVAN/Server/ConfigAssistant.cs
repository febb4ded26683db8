/*
 * Reads tunable settings out of a lazily created Config object and falls back to a built-in
 * default for each one whenever the key is missing or can't be read as the requested type. Every
 * property performs a fresh lookup on each access, so callers always see whatever the last
 * retrieval loaded. RetrieveConfig refreshes the Config and, only on success, stamps the server
 * time into a small file on disk. ConfigFetchRequired compares that stamp with
 * ConfigRefreshInterval to decide when to retrieve again. VersionUpdateCheck compares the running
 * build version with the latest and required versions from the config and returns 0, 1 or 2.
 */
using BraleTix.Net;
using System.Collections.Generic;
using System.Linq;
using System;
using LANTAVAN.Server;
using LANTAVAN.Server.Core;
using LANTAVAN.Utilities;
using static LANTAVAN.Utilities.BuildVersion;
using UnityEngine;

/// <summary>
/// Wraps a single DateTime in an object so that LastConfigRefresh can write it to disk and read it
/// back through FileIO's string serialization.
/// </summary>
public class DateTimeHolder
{
	public DateTime date;
	public DateTimeHolder() { }
	public DateTimeHolder(DateTime input)
	{
		date = input;
	}
}

namespace LANTAVAN.Server
{
    public static class ConfigAssistant
    {
        private static Config _config;

        private static Config Config
        {
            // The Config is created on the first read, so lookups made before any retrieval still
            // work and simply fall through to their defaults.
            get { return _config ?? (_config = new Config()); }
            set { _config = value; }
        }

        public static int ConfigRefreshInterval
        {
            get
            {
                int refreshInterval;

                // The value is read as seconds by ConfigFetchRequired through
                // TimeSpan.FromSeconds, so the default of 60 means a refetch is allowed once a
                // minute has passed.
                return Config.TryGetValue<int>("configRefreshInterval", out refreshInterval)
                    ? refreshInterval
                    : 60;
            }
        }

        public static int MessagePollRate
        {
            get
            {
                int pollRate;

                return Config.TryGetValue<int>("messagePollInterval", out pollRate)
                    ? pollRate
                    : 240;
            }
        }

        public static int UserSaveInterval
        {
            get
            {
                int saveInterval;

                return Config.TryGetValue<int>("userSaveInterval", out saveInterval)
                    ? saveInterval
                    : 180;
            }
        }

        public static string ProductInfoVersion(string productClass)
        {
            string productInfoVersion;

            // The key is built by appending productClass to "version", so productClass "X" looks
            // up "versionX"; a missing key yields "1.00".
            if (!Config.TryGetValue<string>("version" + productClass, out productInfoVersion))
            {
                productInfoVersion = "1.00";
            }

            return productInfoVersion;
        }

        public static string StoreUrl
        {
            get
            {
                string storeUrl;

                return Config.TryGetValue<string>("storeUrlGoogle", out storeUrl)
                    ? storeUrl
                    : "https://play.google.com/store/apps";
            }
        }

        public static string LatestVersion
        {
            get
            {
                string version = string.Empty;
                // A missing key leaves version empty, and so does an empty configured string;
                // either way the running build's compact version is used instead, which makes
                // VersionUpdateCheck report up to date when nothing is configured.
                Config.TryGetValue<string>("binaryVersionAndroid", out version);

                if (string.IsNullOrEmpty(version))
                {
                    version = LANTAVAN.Utilities.BuildVersion.Version.compact;
                }

                return version;
            }
        }

        public static string RequiredVersion
        {
            get
            {
                string version = string.Empty;
                Config.TryGetValue<string>("requiredVersionAndroid", out version);

                if (string.IsNullOrEmpty(version))
                {
                    version = LANTAVAN.Utilities.BuildVersion.Version.compact;
                }

                return version;
            }
        }

        public static string FileServerPrefix
        {
            get
            {
                string serverPrefix;

                return Config.TryGetValue<string>("fileServerPrefix", out serverPrefix)
                    ? serverPrefix
                    : "https://game-assets.example/";
            }
        }

        public static string FacebookInviteUrl
        {
            get
            {
                string inviteUrl;

                return Config.TryGetValue<string>("facebookInviteUrl", out inviteUrl)
                    ? inviteUrl
                    : "https://fb.me/YOUR_APP_LINK_ID";
            }
        }

        public static bool UseFacebookInvite
        {
            get
            {
                bool useInvite;
                // The flag is true only when the key exists and holds true; a missing or
                // unreadable key counts as false.
                return Config.TryGetValue<bool>("useFacebookInvite", out useInvite) && useInvite;
            }
        }

        public static int LifeRefreshInterval
        {
            get {
                int lifeRefreshInterval;
                return Config.TryGetValue<int>("lifeRefreshInterval", out lifeRefreshInterval)
                    ? lifeRefreshInterval
                    : 30;
            }
        }

        public static List<string> AmazonInvertedDevices
        {
            get
            {
                IList<string> devices;
                // A new list is built on every access, so callers can change the result without
                // touching the config; a missing key gives an empty list.
                return Config.TryGetValue<IList<string>>("amazonInvertedDevices", out devices)
                    ? new List<string>(devices)
                    : new List<string>();
            }
        }

        public static List<string> CrossPromotionList
        {
            get
            {
                IList<string> crossPromoList;
                return Config.TryGetValue<IList<string>>("crossPromotionList", out crossPromoList)
                    ? new List<string>(crossPromoList)
                    : new List<string>();
            }
        }

		public static int Theme
		{
			get
			{
				int theme;
				return Config.TryGetValue<int>("theme", out theme) 
					? theme
					: 0;
			}
		}

        public static int EventLevelThreshold
        {
            get
            {
				int threshold;

				return Config.TryGetValue<int>("eventLevelThresholdAndroid", out threshold) 
					? threshold
					: 11;
            }
        }

        public static int SocialNetworkRefreshInterval
        {
            get
            {
                int refreshInterval;

                return Config.TryGetValue<int>("socialNetworkRefreshInterval", out refreshInterval)
                    ? refreshInterval
                    : 300;
            }
        }

        public static int SocialServerRefreshInterval
        {
            get
            {
                int refreshInterval;

                return Config.TryGetValue<int>("socialServerRefreshInterval", out refreshInterval)
                    ? refreshInterval
                    : 240;
            }
        }

        public static int ChapterInfoCount
        {
            get
            {
                // -1 is returned when the key is absent or no entry matches the current platform.
                int chapterCount = -1;

                IList<string> platformSpecific;
                // The return value is ignored, so a failed lookup leaves platformSpecific null and
                // the loop below is skipped.
                Config.TryGetValue<IList<string>>("chapterInfoCount", out platformSpecific);

                if (platformSpecific != null)
                {
                    for (int i = 0; i < platformSpecific.Count; i++)
                    {
                        // Each entry whose text contains the current platform string is handed to
                        // Platform.GetPayload together with the running value. The result replaces
                        // chapterCount, so a later match sees whatever an earlier match produced.
                        if (platformSpecific[i].Contains(Platform.GetCurrent(false)))
                        {
                            chapterCount = Platform.GetPayload(platformSpecific[i], chapterCount);
                        }
                    }
                }

                return chapterCount;
            }
        }

        public static int ReachabilityDisplayInterval
        {
            get
            {
                int refreshInterval;

                return Config.TryGetValue<int>("reachabilityDisplayInterval", out refreshInterval)
                    ? refreshInterval
                    : 20;
            }
        }

        public static int ReachabilityDisplayFailedDelay
        {
            get
            {
                int refreshInterval;

                return Config.TryGetValue<int>("reachabilityDisplayFailedDelay", out refreshInterval)
                    ? refreshInterval
                    : 5;
            }
        }

        private static DateTime LastConfigRefresh
        {
            get
            {
                // The file is read and deserialized on every access. DateTime.MinValue stands for
                // "never fetched" when no file exists yet.
                return FileIO.FileExists("LastConfigFetch", string.Empty)
                    ? FileIO.Deserialize<DateTimeHolder>(FileIO.ReadFromDisk<string>("LastConfigFetch", string.Empty)).date
                    : DateTime.MinValue;
            }
            set
            {
                // Each assignment overwrites the file, so only the most recent fetch time is kept.
                FileIO.WriteToDisk(FileIO.SerializeToString(new DateTimeHolder(value)), "LastConfigFetch", string.Empty);
            }
        }

        public static bool ConfigFetchRequired()
        {
            TimeSpan refreshInterval = TimeSpan.FromSeconds(ConfigRefreshInterval);

            // Without a stored fetch time, a fetch is always required, whatever the interval.
            if (LastConfigRefresh == DateTime.MinValue)
            {
                return true;
            }

            // The comparison is strict. With an interval of 60, a gap of exactly 60 seconds still
            // returns false and a gap of 61 returns true.
            return (NetManager.Instance.ServerTimeUTC - LastConfigRefresh > refreshInterval);
        }

        public static void RetrieveConfig(Action<ServerResult> callback = null)
        {
            if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
            {
                Debug.Log("ConfigController - RetrieveConfig()");
            }

            Config.Retrieve(delegate(ServerResult retrieveResult)
            {
                if (retrieveResult.isSuccessful)
                {
                    // The time is stamped only on success, so after a failed retrieval
                    // ConfigFetchRequired keeps returning true and the next check tries again.
                    LastConfigRefresh = NetManager.Instance.ServerTimeUTC;
                }
                if (callback != null)
                {
                    callback(retrieveResult);
                }
            });
        }

        private static string BinaryVersion
        {
            get { return LANTAVAN.Utilities.BuildVersion.Version.compact; }
        }

        public static int VersionUpdateCheck()
        {
            const int result_uptodate = 0;
            const int result_update_available = 1;
            const int result_update_required = 2;

            // Each property is read again here and re-queries the config. If any one of them is
            // null, the check logs which ones are missing and reports up to date rather than
            // comparing.
            if (BinaryVersion == null || LatestVersion == null || RequiredVersion == null)
            {
                if (BinaryVersion == null && Log.Validate(Log.Type.Server, Log.Verbosity.Info))
                {
                    Debug.Log("ConfigController - VersionUpdateCheck() - No binary version detected.");
                }
                if (LatestVersion == null && Log.Validate(Log.Type.Server, Log.Verbosity.Info))
                {
                    Debug.Log("ConfigController - VersionUpdateCheck() - No latest version detected.");
                }
                if (RequiredVersion == null && Log.Validate(Log.Type.Server, Log.Verbosity.Info))
                {
                    Debug.Log("ConfigController - VersionUpdateCheck() - No required version detected.");
                }
                return result_uptodate;
            }

            // The strings are parsed by System.Version, so a value that isn't in dotted numeric
            // form throws here.
            var binaryVersion = new System.Version(BinaryVersion);
            var latestVersion = new System.Version(LatestVersion);
            var requiredVersion = new System.Version(RequiredVersion);

            // A build at or above the latest version is up to date, whatever the required version
            // says.
            if (binaryVersion >= latestVersion)
            {
				if (Log.Validate(Log.Type.Server, Log.Verbosity.Info))
				{
					Debug.Log("ConfigController - VersionUpdateCheck() - Version is up to date");
				}
                // Example: binary 1.4, latest 1.4 and required 1.5 still lands here, because this
                // test comes first.
                return result_uptodate;
            }
            else if (requiredVersion <= binaryVersion && latestVersion > binaryVersion)
            {
				if (Log.Validate(Log.Type.Server, Log.Verbosity.Info))
				{
					Debug.Log("ConfigController - VersionUpdateCheck() - Version has update available");
				}
                // Reached when the build is older than the latest version but not older than the
                // required one, for example binary 1.2, latest 1.4 and required 1.1.
                return result_update_available;
            }
            else if (requiredVersion > binaryVersion)
            {
				if (Log.Validate(Log.Type.Server, Log.Verbosity.Info))
				{
					Debug.Log("ConfigController - VersionUpdateCheck() - Version requires update");
				}
                // Reached when the build is below the required version, for example binary 1.2,
                // latest 1.4 and required 1.3.
                return result_update_required;
            }

            return result_uptodate;
        }
    }
}
