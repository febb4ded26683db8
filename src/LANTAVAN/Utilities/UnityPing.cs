/*
 * Provides an IPing built on Unity's Ping, living on one shared GameObject that Spawn creates on
 * first use and that survives scene loads. Both calls report only whether the ping completed
 * within the timeout, and give false when no address is set.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using System.Threading;

namespace LANTAVAN.Utilities
{
    public class UnityPing : MonoBehaviour, IPing
    {
        #region Fields

        static private UnityPing _spawn = null;

        #endregion Fields

        #region Properties

        public string PingAddress { get; set; }

        #endregion Properties

        #region Functions

        static public UnityPing Spawn()
        {
            // Unity's overloaded bool test also treats a destroyed component as missing, so in
            // that case a new object is made.
            if (!_spawn)
            {
                var ping = new GameObject("Ping", typeof(UnityPing));
                _spawn = ping.GetComponent<UnityPing>();
            }
            return _spawn;
        }

        void Awake()
        {
            DontDestroyOnLoad(this);
        }

        /// <summary>
        /// Blocks the calling thread in 100 ms sleeps until the ping finishes or timeOut seconds of
        /// real time pass, so on the main thread the frame stalls meanwhile.
        /// </summary>
        public bool PingSync(float timeOut)
        {
            if (string.IsNullOrEmpty(PingAddress))
            {
                return false;
            }

            var ping = new UnityEngine.Ping(PingAddress);
            var startTime = Time.realtimeSinceStartup;

            while (!ping.isDone && (Time.realtimeSinceStartup - startTime) < timeOut)
            {
                Thread.Sleep(100);
            }

            return ping.isDone;
        }

        public void PingAsync(float timeOut, Action<bool> callback)
        {
            StartCoroutine(Ping(timeOut, callback));
        }

        /// <summary>
        /// Checks once per frame instead of sleeping. The coroutine runs on this component, so the
        /// object must be active.
        /// </summary>
        private IEnumerator Ping(float timeOut, Action<bool> callback)
        {
            if (string.IsNullOrEmpty(PingAddress))
            {
                if (callback != null)
                    callback(false);
            }
            else
            {
                var startTime = Time.realtimeSinceStartup;
                var ping = new UnityEngine.Ping(PingAddress);

                while (!ping.isDone && (Time.realtimeSinceStartup - startTime) < timeOut)
                {
                    yield return null;
                }

                if (callback != null)
                    callback(ping.isDone);
            }
        }

        #endregion Functions
    }
}
