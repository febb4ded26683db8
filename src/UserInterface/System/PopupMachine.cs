/*
 * Static scheduler for popups. Ordinary popups wait in one queue, and only one is started, and
 * only when nothing is active. Concurrent popups are started on the next processing pass whatever
 * is showing. Each started popup gets a close callback that removes it from the active list and
 * processes the queues again, and that is what advances the queue. Null entries are pruned before
 * each decision.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Popup = UserInterface.System.Popup;

namespace UserInterface.System
{
    public static class PopupMachine
    {
        private static readonly Queue<Popup> _popupBuffer = new Queue<Popup>();
        private static readonly Queue<Popup> _concurrentBuffer = new Queue<Popup>();

        private static readonly List<Popup> _activePopups = new List<Popup>(); 

        private static Queue<Popup> PopupBuffer { get { return _popupBuffer; } }
        private static Queue<Popup> ConcurrentBuffer { get { return _concurrentBuffer; } }

        private static List<Popup> ActivePopups { get { return _activePopups; } }

        public static bool Escape()
        {
            CleanActivePopups();

            if (!IsPopupActive)
            {
                return false;
            }

            // Only the most recently activated live popup receives the escape; true means one was
            // found.
            for (int i = ActivePopups.Count - 1; i >= 0; i--)
            {
                if (ActivePopups[i] == null)
                {
                    continue;
                }

                ActivePopups[i].Escape();
                return true;
            }

            return false;
        }

        private static void CleanActivePopups()
        {
            // Drops null entries so IsPopupActive and ProcessBuffer count live popups only.
            ActivePopups.RemoveAll(ind => ind == null);
        }

        public static void ProcessBuffer()
        {
            CleanActivePopups();

            // Concurrent popups are all drained first, so they can be active with each other and
            // with an ordinary popup.
            while (ConcurrentBuffer.Count > 0)
            {
                Popup concurPopup = ConcurrentBuffer.Dequeue();
                if (concurPopup == null)
                {
                    continue;
                }

                ActivatePopup(concurPopup);
            }

            // Ordinary popups wait while anything is active, concurrent ones included.
            if (ActivePopups.Count > 0)
            {
                return;
            }

            // Dequeues until a non-null popup is found and starts only that one; e.g. with A and B
            // queued and nothing active, A begins and B begins when A closes.
            while (PopupBuffer.Count > 0)
            {
                Popup nextPopup = PopupBuffer.Dequeue();
                if (nextPopup == null)
                {
                    continue;
                }

                ActivatePopup(nextPopup);
                break;
            }
        }

        /// <summary>
        /// Close callback: because it reruns ProcessBuffer, closing a popup is what starts the next
        /// queued one.
        /// </summary>
        private static void DeactivatePopup(Popup popup)
        {
            ActivePopups.Remove(popup);
            ProcessBuffer();
        }

        private static void ActivatePopup(Popup popup)
        {
            // The notification is set and the popup listed before Begin, so a popup that closes
            // during Begin is still found and removed.
            popup.SetCloseNotify(DeactivatePopup);
            ActivePopups.Add(popup);

            popup.Begin();
        }

        public static void Spawn(Popup newPopup, bool concurrent = false)
        {
            if (concurrent)
            {
                ConcurrentBuffer.Enqueue(newPopup);
            }
            else
            {
                PopupBuffer.Enqueue(newPopup);
            }

            // Processing happens at once, so the popup may begin before Spawn returns.
            ProcessBuffer();
        }

        public static bool IsPopupActive { get { return ActivePopups.Count > 0; } }

        public static bool IsSpecificActive(Type checkType)
        {
            for (int i = 0; i < ActivePopups.Count; i++)
            {
                // Exact type match only; subclasses of checkType do not count, and the same holds
                // in GetActiveOfType.
                if (ActivePopups[i].GetType() == checkType)
                {
                    return true;
                }
            }

            return false;
        }

        public static T GetActiveOfType<T>() where T : Popup
        {
            for (int i = 0; i < ActivePopups.Count; i++)
            {
                if (ActivePopups[i].GetType() == typeof(T))
                {
                    return ActivePopups[i] as T;
                }
            }

            return null;
        }

        public static void ClearAll()
        {
            // Iterates a copy, so the loop is unaffected if destroying a popup removes it from the
            // active list through its close notification.
            List<Popup> popups = new List<Popup>(_activePopups);
            for (int i = 0; i < popups.Count; i++)
            {
                if (popups[i] == null)
                {
                    continue;
                }
                popups[i].Destroy();
            }
        }
    }
}
