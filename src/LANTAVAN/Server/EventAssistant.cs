/*
 * Keeps the list of timed events that are running for this device and the per-event progress
 * stored in the user's game state. Init downloads event metadata from the server and then runs
 * Filter. Filter drops expired events together with their progress entries and adds new server
 * events whose time window and platform version allow them. The running and completed lists are
 * cached in memory after the first read. They are kept on disk as serialized bytes that are
 * encoded before writing and decoded after reading by a matching pair of calls. Progress and
 * reward index are updated directly in the game state, and each update marks it as changed.
 */
using BraleTix.Net;
using System;
using System.Collections.Generic;
using LANTAVAN.Server;
using LANTAVAN.Server.Core;
using LANTAVAN.Server.Core.LocalData;
using LANTAVAN.Utilities;
using static LANTAVAN.Utilities.BuildVersion;
using UnityEngine;

namespace LANTAVAN.Server
{
    public static class EventAssistant
    {
        private static Dictionary<string, IntVector2> EventData
        {
            // Returns the live dictionary from the current user's game state, so writes here
            // change that state directly. For each event id, x is accumulated progress and y is
            // the reward index.
            get { return UserAssistant.User.GameState.EventProgress; }
        }

        private static List<Core.ServerData.EventMetaData> ServerMetaData { get; set; }

        private static List<EventMetaData> _eventsInProgress;
        private static List<EventMetaData> EventsInProgress
        {
            get
            {
                // The file is loaded only once. Later reads return the cached list, and the list
                // starts empty when no file exists.
                return _eventsInProgress ?? (_eventsInProgress =
                    FileIO.FileExists("EventProgress", string.Empty)
                    ? FileIO.Deserialize<List<EventMetaData>>(Obfuscator.DeObfuscate(FileIO.ReadFromDisk<byte[]>("EventProgress", string.Empty)))
                    : new List<EventMetaData>());
            }
            set
            {
                _eventsInProgress = value;
                // Every assignment writes the whole list back to disk, so changes made to the
                // cached list in place are persisted only when it is assigned again.
                FileIO.WriteToDisk(Obfuscator.Obfuscate(FileIO.SerializeToBytes(_eventsInProgress)), "EventProgress", string.Empty);
            }
        }

        private static List<EventMetaData> _eventsCompleted;
        private static List<EventMetaData> EventsCompleted
        {
            get
            {
                return _eventsCompleted ?? (_eventsCompleted =
                    FileIO.FileExists("EventCompleted", string.Empty)
                    ? FileIO.Deserialize<List<EventMetaData>>(Obfuscator.DeObfuscate(FileIO.ReadFromDisk<byte[]>("EventCompleted", string.Empty)))
                    : new List<EventMetaData>());
            }
            set
            {
                _eventsCompleted = value;
                FileIO.WriteToDisk(Obfuscator.Obfuscate(FileIO.SerializeToBytes(_eventsCompleted)), "EventCompleted", string.Empty);
            }
        }

        public static void Init(Action<ServerResult> callback)
        {
            // The list is reset before downloading, so a failed or offline download leaves it
            // empty. Filter then only prunes expired events and adds nothing.
            ServerMetaData = new List<Core.ServerData.EventMetaData>();

            Download(delegate(ServerResult downloadResult)
            {
                Filter();

                if (callback != null)
                {
                    callback(downloadResult);
                }
            });
        }

        private static void Download(Action<ServerResult> callback = null)
        {
            ServerResult serverResult = new ServerResult();

            // When the server is unreachable and no callback was given, nothing happens at all.
            if (Reachability.IsReachable(false))
            {
                ApiAssistant.FetchServerObjects<Core.ServerData.EventMetaData>("EventMetaData", "startTime", string.Empty, delegate(ServerResult<List<Core.ServerData.EventMetaData>> fetchResult)
                {
                    if (fetchResult.isSuccessful)
                    {
                        // The payload is copied into a new list, and it replaces the metadata only
                        // on success.
                        ServerMetaData = new List<Core.ServerData.EventMetaData>(fetchResult.payload);
                    }
                    else
                    {
                        Debug.LogWarning(string.Format("EventAssistant.Download - Failed to download Event Meta data, {0} : {1}", fetchResult.statusCode, fetchResult.error));
                    }
                    if (callback != null)
                    {
                        callback(serverResult.Populate(fetchResult));
                    }
                });
            }
            else if (callback != null)
            {
                callback(Constants.NO_CONNECTION_RESULT);
            }
        }

        private static void Filter()
        {
            List<EventMetaData> currentEvents = EventsInProgress;

            // The loop walks backwards so that RemoveAt doesn't shift elements that haven't been
            // visited yet.
            for (int i = currentEvents.Count - 1; i >= 0; i--)
            {
                if (currentEvents[i].End <= NetManager.Instance.ServerTimeUTC)
                {
                    // Progress for an expired event is discarded together with the event, so an
                    // event that runs again later starts from zero.
                    if (EventData.ContainsKey(currentEvents[i].ObjectId))
                    {
                        EventData.Remove(currentEvents[i].ObjectId);
                    }

                    currentEvents.RemoveAt(i);
                }
            }

            for (int i = 0; i < ServerMetaData.Count; i++)
            {
                EventMetaData localData = new EventMetaData(ServerMetaData[i]);
                bool isNew = true;

                // Events are matched by ObjectId, so a server event that is already in progress
                // keeps its stored copy and isn't re-added.
                for (int j = 0; j < currentEvents.Count; j++)
                {
                    if (currentEvents[j].ObjectId == localData.ObjectId)
                    {
                        isNew = false;
                        break;
                    }
                }

                if (isNew && EventAvailable(localData))
                {
                    currentEvents.Add(localData);
                }
            }

            // Reassigning the list goes through the setter, which is what writes the pruned and
            // extended list to disk.
            EventsInProgress = currentEvents;
        }

        private static bool EventAvailable(EventMetaData eventData)
        {
            // The window is half-open: an event becomes active at Start and has ended at End.
            return eventData.Start <= NetManager.Instance.ServerTimeUTC &&
                eventData.End > NetManager.Instance.ServerTimeUTC &&
                CheckPlatform(eventData.Platforms);
        }

        private static bool CheckPlatform(List<string> platforms)
        {
            bool isPlatformReleased = false;

            for (int i = 0; i < platforms.Count; i++)
            {
                string platform = string.Empty;
                string version = string.Empty;

                // Entries are expected in the form name(version). For example, "P(1.2.0)" splits
                // into "P" and "1.2.0)", and the text before ')' gives "1.2.0". Entries without
                // '(' leave both values empty and are skipped.
                if (platforms[i].Contains("("))
                {
                    string[] subStrings = platforms[i].Split('(');
                    platform = subStrings[0];
                    version = subStrings[subStrings.Length - 1].Split(')')[0];
                }

                // Only entries naming the current platform are considered. Both versions are
                // parsed by System.Version, so a badly formed version throws.
                if (!string.IsNullOrEmpty(platform) && !string.IsNullOrEmpty(version) && platform == Platform.GetCurrent(false))
                {
                    System.Version requiredVersion = new System.Version(version);
                    System.Version currentVersion = new System.Version(LANTAVAN.Utilities.BuildVersion.Version.compact);

                    if (currentVersion >= requiredVersion)
                    {
                        isPlatformReleased = true;
                        // One matching entry whose version the build meets is enough to allow the
                        // event.
                        break;
                    }
                }
            }

            return isPlatformReleased;
        }

        public static List<EventMetaData> GetEventMetaData()
        {
            return EventsInProgress;
        }

        public static int GetProgress(string id)
        {
            IntVector2 progress;
            return EventData.TryGetValue(id, out progress)
                ? progress.x
                : 0;
        }

        public static int GetRewardIndex(string id)
        {
            IntVector2 reward;
            return EventData.TryGetValue(id, out reward)
                ? reward.y
                : 0;
        }

        public static void SetProgress(string id, int progress)
        {
            if (!EventData.ContainsKey(id))
            {
                SetKey(id);
            }

            // Progress is added to the stored value rather than replacing it. For example, a
            // stored value of 3 and progress of 2 gives 5, and the reward index is kept.
            EventData[id] = new IntVector2(EventData[id].x + progress, EventData[id].y);

            UserAssistant.User.GameState.NewChanges();
        }

        public static void SetRewardIndex(string id, int rewardIndex)
        {
            if (!EventData.ContainsKey(id))
            {
                SetKey(id);
            }

            // Only the reward index changes here; accumulated progress is preserved.
            EventData[id] = new IntVector2(EventData[id].x, rewardIndex);

            UserAssistant.User.GameState.NewChanges();
        }

        private static void SetKey(string id)
        {
            // A new entry starts at the default IntVector2 value, so its progress is added to that
            // value.
            EventData.Add(id, new IntVector2());
        }
    }
}
