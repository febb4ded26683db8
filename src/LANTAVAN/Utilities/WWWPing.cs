/*
 * Provides an IPing that uses a web request to PingAddress as the probe, on one shared GameObject
 * created by Spawn and kept across scene loads. Success means the request finished within the
 * timeout with no error text; a missing address gives false.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;
using System.Threading;

namespace LANTAVAN.Utilities
{
    public class WWWPing : MonoBehaviour, IPing
    {
        #region Fields

        static private WWWPing _spawn = null;

        #endregion Fields

        #region Properties

        public string PingAddress { get; set; }

        #endregion Properties

        #region Functions

        /// <summary>
        /// Unity's bool test treats a destroyed component as null, so a destroyed instance is
        /// replaced.
        /// </summary>
        static public WWWPing Spawn()
        {
            if (!_spawn)
            {
                var ping = new GameObject("Ping", typeof(WWWPing));
                _spawn = ping.GetComponent<WWWPing>();
            }
            return _spawn;
        }

        void Awake()
        {
            DontDestroyOnLoad(this);
        }

        /// <summary>
        /// Sleeps the calling thread in 100 ms steps while waiting, so when called on the main
        /// thread it freezes the frame for up to timeOut seconds.
        /// </summary>
        public bool PingSync(float timeOut)
        {
            if (string.IsNullOrEmpty(PingAddress))
            {
                return false;
            }

            var ping = new WWW(PingAddress);
            var startTime = Time.realtimeSinceStartup;

            while (!ping.isDone && (Time.realtimeSinceStartup - startTime) < timeOut)
            {
                Thread.Sleep(100);
            }

            var result = ping.isDone && string.IsNullOrEmpty(ping.error);
            // Dispose releases the request whether or not it finished, after the result has been
            // read.
            ping.Dispose();
            return result;
        }

        public void PingAsync(float timeOut, Action<bool> callback)
        {
            StartCoroutine(Ping(timeOut, callback));
        }

        /// <summary>
        /// Polls once per frame, and the callback gets the same done-and-no-error test as the sync
        /// version.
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
                var ping = new WWW(PingAddress);

                while (!ping.isDone && (Time.realtimeSinceStartup - startTime) < timeOut)
                {
                    yield return null;
                }

                var result = ping.isDone && string.IsNullOrEmpty(ping.error);
                ping.Dispose();

                if (callback != null)
                    callback(result);
            }
        }

        #endregion Functions
    }
}
