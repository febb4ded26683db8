/*
 * Base for timed events. Subclasses supply lifecycle, progress and time queries. The base derives
 * expiry from GetTimeRemaining and finds an optional landing button from an asset named after the
 * event.
 */
using System;
using LANTAVAN.AssetLibrary;
using LANTAVAN.Server;
using UnityEngine;
using Random = UnityEngine.Random;

namespace LANTAVAN.EventSystem
{
    public abstract class EventInfo
    {
        /** 
        *   This is the mother of all events.
        *   all functions are called from
        *   'EventMediator'.
        **/

        protected string id;              //Identifier of the Event
        protected string name;
        protected EventType type;        //EventType 
        protected DateTime startTime;     //Start time
        protected DateTime endTime;       //End time
        protected string eventData;     //Serialized event data


        public abstract void Init();
        public abstract void Clear();
        public abstract void AddProgress(int amount);
        public abstract void CheckProgress();
        public abstract void ViewProgress();
        public abstract TimeSpan GetTimeRemaining();
        public abstract float GetPercentageComplete();
        public abstract string GetEventId();
        public abstract int GetEventProgressInt();

        public virtual bool IsExpired()
        {
            // A new TimeSpan is zero, so an event also counts as expired at exactly zero
            // remaining.
            return GetTimeRemaining() <= new TimeSpan();
        }

        public string GetName()
        {
            return name;
        }
        
        public virtual bool IsLandingEvent()
        {
            // An event counts as a landing event only if its derived asset exists; an event named
            // Spring needs an asset called Spring_Event_LandingButton.
            return AssetLibraryAssistant.AssetExists(GetLandingIconName());
        }

        //Gets the event landing icon.
        public virtual GameObject GetLandingIcon()
        {
            // Returns null rather than loading when the asset is absent.
            if (!IsLandingEvent())
                return null;

            return AssetLibraryAssistant.Load<GameObject>(GetLandingIconName());
        }

        private string GetLandingIconName()
        {
            return string.Format("{0}_Event_LandingButton", name);
        }
    }

}
