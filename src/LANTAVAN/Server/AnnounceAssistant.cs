/*
 * Fetches announcements from the server, caches them on disk under "LocalAnnounce", and shows them
 * as popups. AnnounceLocalList reads the disk cache on first access. LoadAnnounces also reads the
 * disk first, then replaces the list with the server result and rewrites the cache when the fetch
 * succeeds. ShowAnnounce runs at most once per process and shows Type 2 entries inside their
 * server-time window, while UpgradeShow shows the first Type 1 entry.
 */
using System.Collections.Generic;

using BraleTix.Net;

using I2.Loc;

using Parse;

using LANTAVAN.Localization;
using LANTAVAN.Server.Core.LocalData;
using LANTAVAN.Server.Core.ServerData;
using UserInterface.System;
using LANTAVAN.Utilities;

using UnityEngine;

namespace LANTAVAN.Server
{
    /// <summary>
    /// Wraps the list so that it is serialized to and from disk as a single object.
    /// </summary>
    [System.Serializable]
    public class AnnounDisk
    {
        public List<AnnounceLocal> AnnounceList;

        public AnnounDisk(List<AnnounceLocal> list)
        {
            AnnounceList = list;
        }
    }

    public class AnnounceAssistant
    {
        public AnnounceAssistant()
        {
        }

        static bool _isShow = false;

        /// <summary>
        /// Null means the list has not been read yet; the getter fills it from disk on first
        /// access, and LoadAnnounces replaces it.
        /// </summary>
        private static List<AnnounceLocal> _announceLocalList = null;

        public static List<AnnounceLocal> AnnounceLocalList
        {
            get
            {
                if (_announceLocalList == null)
                {
                    _announceLocalList = new List<AnnounceLocal>();
                    // Without a cached file the list stays empty but non-null, so later reads do
                    // not retry the disk.
                    if (FileIO.FileExists( "LocalAnnounce", string.Empty))
                    {
                        // Reads the bytes, reverses the transform that SaveToDisk applies, then
                        // deserializes.
                        AnnounDisk disk = FileIO.Deserialize<AnnounDisk>( Obfuscator.DeObfuscate( FileIO.ReadFromDisk<byte[]>( "LocalAnnounce", string.Empty) ) );
                        _announceLocalList = disk.AnnounceList; 
                    }
                }
                return _announceLocalList;
            }
        }

        public static void UpgradeShow()
        {
            if (AnnounceLocalList.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < AnnounceLocalList.Count; i++)
            {
                // Shows only the first Type 1 entry, as a concurrent popup.
                if (AnnounceLocalList[i].Type == 1)
                {
                    Show(AnnounceLocalList[i], true);
                    break;
                }
            }
        }

        public static void ShowAnnounce()
        {
            if (AnnounceLocalList.Count <= 0 || _isShow)
            {
                return;
            }

            // The flag is set before the loop, so the method runs once per process even when no
            // entry matches.
            _isShow = true;
            var isFirst = Constants.IsFirstLoginToday;
            for (int i = 0; i < AnnounceLocalList.Count; i++)
            {
                // The window is exclusive at both ends and is compared against NetManager's
                // ServerTimeNow.
                if (AnnounceLocalList[i].Type == 2
                    && AnnounceLocalList[i].EndDate > NetManager.Instance.ServerTimeNow
                    && NetManager.Instance.ServerTimeNow > AnnounceLocalList[i].StartDate)
                {
                    // Showtype 3 shows every time this runs, and Showtype 2 shows only when it is
                    // the first login today; each match spawns its own popup.
                    if ((AnnounceLocalList[i].Showtype == 2 && isFirst) || AnnounceLocalList[i].Showtype == 3)
                    {
                        Show(AnnounceLocalList[i], false);
                    }
                    else if (AnnounceLocalList[i].PublishType == 2)
                    { 
                        //广场显示
                    }
                }
            }
        }

        static void Show(AnnounceLocal local, bool concurrent = false)
        {
            var titleValue = LocalizationMediator.Localize("announceTitle");
            // The localized default title is replaced by the entry's own title when Needtitle is
            // set.
            if (local.Needtitle) { titleValue = local.Title; }
            PopupMachine.Spawn( new AnnouncePopop(titleValue, local.Content, false), concurrent );
        }

        //-----------------------------------------------------------------------------
        public static void LoadAnnounces(System.Action<ServerResult> callback)
        {
            // Loads the cached list first, so announcements are still available if the fetch fails
            // or times out.
            if (FileIO.FileExists( "LocalAnnounce", string.Empty))
            {
                AnnounDisk disk = FileIO.Deserialize<AnnounDisk>( Obfuscator.DeObfuscate( FileIO.ReadFromDisk<byte[]>( "LocalAnnounce", string.Empty) ) );
                _announceLocalList = disk.AnnounceList; 
            }

            // Fetches up to 1000 Announce objects whose platos field is "1", with a 10 second
            // timeout.
            ApiAssistant.FetchServerObjects<AnnounceServer>( "Announce", "platos", ((byte)1).ToString(),
                fetchResult =>
                {
                    if (fetchResult.isSuccessful)
                    {
                        List<AnnounceServer> list = new List<AnnounceServer>( fetchResult.payload );
                        // On success the list is replaced wholesale rather than merged, and the
                        // cache is rewritten.
                        _announceLocalList = new List<AnnounceLocal>();
                        for (int i = 0; i < list.Count; i++)
                        {
                            _announceLocalList.Add( new AnnounceLocal( list[i] ) );
                        }

                        SaveToDisk();
                    }
                    else
                    {
                        Debug.LogWarning( string.Format( "LoadAnnounces - Failed to Load Announces , {0} : {1}" , fetchResult.statusCode , fetchResult.error ));
                    }

                    // The callback runs on both success and failure, carrying the fetch status
                    // code and error.
                    if (callback != null) { callback( new ServerResult( fetchResult.isSuccessful , fetchResult.statusCode , fetchResult.error ) ); }
                }, 10, 1000, string.Empty);
        }

        private static void SaveToDisk()
        {
            AnnounDisk disk = new AnnounDisk( _announceLocalList );
            FileIO.WriteToDisk( Obfuscator.Obfuscate( FileIO.SerializeToBytes( disk ) ), "LocalAnnounce", string.Empty);
        }
    }
}
