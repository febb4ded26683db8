/*
 * Static registry of running events. Init builds the list once from event metadata, but only after
 * the player passes the level threshold; it keeps collection-type events, drops expired ones and
 * initialises the rest. CheckEventProgress triggers Init when needed, prunes expired events and
 * lets each remaining event check its progress. The other methods look events up by id, remove
 * completed ones, pick the landing-button event and format remaining time. Both removal paths call
 * Clear so each event undoes its subscriptions.
 */
using System;
using System.Collections.Generic;
using LANTAVAN.AssetLibrary;
using LANTAVAN.Localization;
using LANTAVAN.Server;
using LANTAVAN.Server.Core.LocalData;
using UnityEngine;


namespace LANTAVAN.EventSystem
{
    public static class EventMediator
    {
       /// <summary>
       /// Cached choice, revalidated on each GetLandingButtonEvent call.
       /// </summary>
       private static EventInfo _landingEvent;
       private static List<EventInfo> _activeEvents = new List<EventInfo>();
       /// <summary>
       /// Set only when the threshold check passes, so a player below it retries Init on every
       /// CheckEventProgress.
       /// </summary>
       private static bool _eventsInitialised = false;
        //Initiates events
        public static void Init()
        {
            if(_eventsInitialised)
            {
                return;
            }

            //Start events
            if (Mediators.ProgressionMediator.GetCompletedLevels() > ConfigAssistant.EventLevelThreshold)
            {
                _activeEvents = new List<EventInfo>();
                List<EventMetaData> eventsData = EventAssistant.GetEventMetaData();
                for(int i = 0; i < eventsData.Count; i++)
                {
                    EventInfo eventInfo;
                    // Type values other than collection produce no event and are skipped.
                    switch ((EventType)eventsData[i].Type)
                    {
                        case (EventType.collection):
                            eventInfo = new CollectionEventInfo(eventsData[i].ObjectId, eventsData[i].Name, EventType.collection, eventsData[i].Start, eventsData[i].End, eventsData[i].Data);
                            break;
                        default:
                            eventInfo = null;
                            break;
                    }
                    if(eventInfo != null)
                    {
                        _activeEvents.Add(eventInfo);
                    }
                }
                
                // Pruning before the Init loop means expired events are cleared and dropped
                // without ever being initialised.
                RefreshActiveEventsList();
                for(int i = 0; i < _activeEvents.Count; i++)
                {
                    _activeEvents[i].Init();
                }

                _eventsInitialised = true;
            }
        }

        public static EventInfo GetLandingButtonEvent()
        {
            // The cached event is reused only while it is unexpired and still in the list, matched
            // by id.
            if(_landingEvent != null && !_landingEvent.IsExpired() && CheckEventInActiveList(_landingEvent))
            {
                return _landingEvent;
            }
            _landingEvent = null;
            // The first unexpired landing event in list order wins, and null is returned if none
            // qualifies.
            for(int i = 0; i < _activeEvents.Count; i++)
            {
                if(!_activeEvents[i].IsExpired() && _activeEvents[i].IsLandingEvent())
                {
                    _landingEvent = _activeEvents[i];
                    return _landingEvent;
                }
            }
            return _landingEvent;
        }

        public static void RefreshActiveEventsList()
        {
            List<EventInfo> updatedList = new List<EventInfo>();
            if(_activeEvents.Count > 0)
            {
                for(int i = 0; i < _activeEvents.Count; i++)
                {
                    if(!EventExpired(_activeEvents[i]))
                    {
                        updatedList.Add(_activeEvents[i]);
                    } else
                    {
                        _activeEvents[i].Clear();
                    }
                }
            }
            // The list is replaced rather than edited, so a list obtained earlier from
            // GetCurrentEvents keeps its old contents.
            _activeEvents = updatedList;
        }

        private static bool CheckEventInActiveList(EventInfo info)
        {
            for(int i = 0; i < _activeEvents.Count; i++)
            {
                if(info.GetEventId() == _activeEvents[i].GetEventId())
                {
                    return true;
                }
            }
            return false;
        }

         //Checks active events
        public static void CheckEventProgress()
        {
            if(!_eventsInitialised)          
            {
                Init();
            }
            if(_eventsInitialised)
            {
                RefreshActiveEventsList();
                // Iterates over a copy because CheckProgress can call RemoveCompletedEvent, which
                // removes from _activeEvents during the loop.
                List<EventInfo> eventsToCheck = new List<EventInfo>(_activeEvents);
                for(int i = 0; i < eventsToCheck.Count; i++)
                {
                    eventsToCheck[i].CheckProgress();
                }
            }
        }

        public static void ViewEventProgress(string eventId)
        {
            for(int i = 0; i < _activeEvents.Count; i++)
            {
                if(eventId == _activeEvents[i].GetEventId())
                {
                    _activeEvents[i].ViewProgress();
                    break;
                }
            }
            
        }
        
        private static bool EventExpired(EventInfo info)
        {
            if (info.GetTimeRemaining().TotalSeconds <= 0)
                return true;
            else
                return false;
        }
        
        public static void RemoveCompletedEvent(string id)
        {
            for (int i = 0; i < _activeEvents.Count; i++)
            {
                if (id == _activeEvents[i].GetEventId())
                {
                    _activeEvents[i].Clear();
                    // Only the first event with a matching id is cleared and removed.
                    _activeEvents.RemoveAt(i);
                    break;
                }
            }
        }

        public static bool IsEventActive(string id)
        {
            for(int i = 0; i < _activeEvents.Count; i++)
            {
                if(id == _activeEvents[i].GetEventId())
                {
                    return true;
                }
            }
            return false;
        }

        public static List<EventInfo> GetCurrentEvents()
        {
            // Returns the live list itself until the next refresh replaces it, so changes made by
            // callers alter the registry.
            return _activeEvents;
        }

        public static string GetFormattedTimeString(TimeSpan _remainingTime)
        {
            string timeString;
            // Exactly 24 hours is not greater than 24, so it falls to the hours branch and shows
            // 24 hours and 0 minutes.
            if(_remainingTime.TotalHours > 24)
            {
                // Hours beyond whole days. For 50.5 hours, TotalHours gives 50 and the floor of
                // 2.1 days gives 48, so h is 2 and the arguments are 2 days and 2 hours.
                int h = ((int)_remainingTime.TotalHours) - (Mathf.FloorToInt((float)_remainingTime.TotalDays) * 24);
                timeString = string.Format(LocalizationMediator.Localize("eventTimerStringFormatDays"), (int)_remainingTime.TotalDays, h);
            }
            else if (_remainingTime.TotalHours >= 1)
            {
                // Minutes beyond whole hours. For 1 h 30 m 45 s, 90 minus 1 times 60 gives 30, so
                // the arguments are 1 and 30.
                int minutes = (int)_remainingTime.TotalMinutes - ((int)_remainingTime.TotalHours * 60);
                timeString = string.Format(LocalizationMediator.Localize("eventTimerStringFormatHours"), (int)_remainingTime.TotalHours, minutes);
            }
            else
            {
                // Any span under an hour lands here, including zero or negative ones. For 2 m 45
                // s, 165 minus 120 gives 45, so the arguments are 2 and 45.
                int seconds = (int)_remainingTime.TotalSeconds - ((int)_remainingTime.TotalMinutes * 60);
                timeString = string.Format(LocalizationMediator.Localize("eventTimerStringFormatMinutes"), (int)_remainingTime.TotalMinutes, seconds);
            }
            return timeString;
        }
    }
}
