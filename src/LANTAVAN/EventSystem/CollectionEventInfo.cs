/*
 * Runs a timed collection event. It is built from serialized data, and Init subscribes to chip
 * destruction and installs a chip override. AddProgress counts each destroyed chip that matches
 * the configured index. CheckProgress shows the information popup once and then grants at most one
 * reward per call when stored progress reaches the next target. Progress and the reward index are
 * stored through EventAssistant under the event id. Once the reward index passes the last target,
 * the event asks EventMediator to remove it, which calls Clear to unsubscribe and drop the
 * override.
 */
using System;
using LANTAVAN.EventSystem;
using LANTAVAN.Server;
using LANTAVAN.Utilities;
using UnityEngine;
using UserInterface.System;

namespace LANTAVAN.EventSystem
{
    public class CollectionEventInfo : EventInfo
    {
        /**
        *   This event checks witch chips that are thrown and adds if its the one this event wants.
        *   At event start it tells player what it is and how to earn rewards.
        *   Until Complete.
        *   Then it rewards it.
        **/

        public struct EventData
        {
            /// <summary>
            /// Progress thresholds, one per reward, read in array order through the stored reward
            /// index.
            /// </summary>
            public int[] collectionTargets;
            public int chipId;
            /// <summary>
            /// AddProgress compares destroyed chips against this value, and it is also the key for
            /// adding and removing the chip override.
            /// </summary>
            public int chipIndex;
            public bool seenPopup;
        }


        /// <summary>
        /// Guards Init so the handler and the override are added only once per instance.
        /// </summary>
        private bool _hasInit = false;

        public CollectionEventInfo.EventData collectionEventData;

        public CollectionEventInfo(string eventId, string eventName, EventType eType, DateTime sTime, DateTime eTime, string data)
        {
            id = eventId;
            name = eventName;
            startTime = sTime;
            endTime = eTime;
            type = eType;
            eventData = data;
            // The raw string is kept in eventData, while this parsed copy is what the event reads
            // and mutates.
            collectionEventData = FileIO.Deserialize<EventData>(data);
        }

        //Initiates event.
        public override void Init()
        {
            if (!_hasInit)
            {
                // Clear must undo this, otherwise the static event keeps this instance alive and
                // keeps counting chips.
                Chip.OnChipDestroy += AddProgress;
                _hasInit = true;

                //once per chip type
                ChipMediator.AddChipOverride(collectionEventData.chipIndex, collectionEventData.chipId);

                //Sets popup if player has started event since app last opened.
                if (EventAssistant.GetProgress(id) == 0)
                    collectionEventData.seenPopup = false;
                else
                    collectionEventData.seenPopup = true;

                TimeSpan time = GetTimeRemaining();
                TimeSpan wait = time.Subtract(new TimeSpan(1, 0, 0, 0));
                if (wait.TotalHours > 24 && !collectionEventData.seenPopup)
                {
                    int x = Convert.ToInt32(wait.TotalSeconds);
                }
            }
        }

        //Check in oppinion of them finishing event.
        public override void CheckProgress()
        {
            // Set false in Init only when stored progress is zero, so the popup appears once per
            // session for an event the player hasn't progressed in.
            if (!collectionEventData.seenPopup)
            {
                ViewProgress();
                collectionEventData.seenPopup = true;
                MessageButton.UnseenEvents = true;
            }

            int rewardIndex = EventAssistant.GetRewardIndex(id);
            // Keeps the array access in range; after the last reward is granted, nothing more is
            // spawned.
            if (rewardIndex < collectionEventData.collectionTargets.Length)
            {
                // Grants one reward per call. With targets {10, 25, 50}, index 0 and progress 30,
                // this call grants reward 0 and stores index 1, and the next call grants reward 1.
                if (EventAssistant.GetProgress(id) >= collectionEventData.collectionTargets[rewardIndex])
                {
                    PopupMachine.Spawn(new EventRewardPopup("UI_" + name + "Event_Reward", (rewardIndex)), false);
                    AnalyticsMediator.FireEvent("Events:Collection:" + name + rewardIndex);
                    EventAssistant.SetRewardIndex(id, rewardIndex + 1);
                }
            }

            //Clean if event has ended.
            if (EventAssistant.GetRewardIndex(id) >= collectionEventData.collectionTargets.Length)
                EventMediator.RemoveCompletedEvent(id);
        }

        //Shows event progress.
        public override void ViewProgress()
        {

            PopupMachine.Spawn(new CollectionEventPopup("UI_" + name + "Event_Information", this), true);
            
        }


        public override TimeSpan GetTimeRemaining()
        {
            // Uses server time, so the result goes negative once endTime has passed.
            TimeSpan timeRemaining = endTime - BraleTix.Net.NetManager.Instance.ServerTimeUTC;
            return timeRemaining;
        }

        public override float GetPercentageComplete()
        {
            // Progress is measured against the third target, so the array needs at least three
            // entries. Progress 15 with a third target of 50 gives 0.3, and the value is not
            // clamped above 1.
            float percentage = (float)EventAssistant.GetProgress(id) / (float)collectionEventData.collectionTargets[2];
            return percentage;
        }

        public override int GetEventProgressInt()
        {
            return EventAssistant.GetProgress(id);
        }

        public override string GetEventId()
        {
            return id;
        }

        public override void AddProgress(int chipId)
        {
            if (chipId == collectionEventData.chipIndex)
            {
                // SetProgress adds to the stored value, so this counts one more piece.
                EventAssistant.SetProgress(id, 1);
            }
        }

        public override void Clear()
        {
            // Must be called before the instance is dropped so the static event no longer calls
            // AddProgress.
            Chip.OnChipDestroy -= AddProgress;
            ChipMediator.RemoveChipOverride(collectionEventData.chipIndex);
        }
    }
}
