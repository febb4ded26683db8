/*
 * Keeps a shared reachability flag updated from the status changes of an
 * InternetReachabilityVerifier found in the scene. It layers two offline switches on top: a
 * serialized flag, and a temporary forced mode that expires after a fixed interval of server time.
 * Awake must run first, because the static methods go through the single instance it stores. Init
 * waits briefly for the first verification before calling back, and IsReachable combines the flag
 * with the offline checks.
 */
using System;
using System.Collections;
using BraleTix.Net;
using LANTAVAN.Server;
using UnityEngine;

namespace LANTAVAN.Utilities
{
    public class Reachability : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// This is in seconds and is compared against server time, so 900 means fifteen minutes.
        /// </summary>
        private const float _FORCE_OFFLINE_INTERVAL = 900; //How long it should wait before trying to "go online" again
        private static bool _initialServerCheck = true;
        private static Reachability _instance;

        private InternetReachabilityVerifier _internetReachabilityVerifier = null;

        private InternetReachabilityVerifier.Status status =
            InternetReachabilityVerifier.Status.PendingVerification;

        private static bool _pingInProgress = false;

        [SerializeField]
        private bool _debugMode = false;

        [SerializeField]
        private bool _offlineMode = false;
        /// <summary>
        /// Server time at which TempOfflineMode started; it is reset to MinValue when the forced
        /// mode expires.
        /// </summary>
        private static DateTime _offlineModeStart = DateTime.MinValue;

        private static bool _isReachable;
        private static int _successChecks = 0;
        private static int _failChecks = 0;
        public static int totalChecks = 0;
        private static float _totalTime = 0;

        #endregion Fields

        #region Properties

        private static bool ForcedOfflineMode { get; set; }

        /// <summary>
        /// Every assignment also bumps totalChecks, so totalChecks counts sets on either property
        /// rather than distinct checks.
        /// </summary>
        public static int SuccessChecks
        {
            get
            {
                return _successChecks;
            }

            private set
            {
                totalChecks++;
                _successChecks = value;
            }
        }

        public static int FailChecks
        {
            get
            {
                return _failChecks;
            }

            private set
            {
                totalChecks++;
                _failChecks = value;
            }
        }

        public static float TotalTime
        {
            get { return _totalTime; }
            set { _totalTime = value; }
        }

        public static float AverageTime
        {
            get { return 0; }
        }

        #endregion Properties

        #region Functions

        private void Awake()
        {
            _instance = this;

            // Without a verifier the handler is never attached, so _isReachable stays false and
            // IsReachable reports unreachable.
            if (_internetReachabilityVerifier == null)
            {
                _internetReachabilityVerifier =
                    (InternetReachabilityVerifier)FindObjectOfType(typeof(InternetReachabilityVerifier));

                if (_internetReachabilityVerifier == null)
                {
                    Debug.LogError("No InternetReachabilityVerifier component found", this);
                    return;
                }
            }

            _internetReachabilityVerifier.statusChangedDelegate += ReachabilityStatusChanged;
        }

        /// <summary>
        /// The icon is shown whenever the flag is false or offline mode holds, but true is returned
        /// only when both allow it. Each IsOfflineMode call can end an expired forced mode, so the
        /// first call here may clear it before the return value is worked out.
        /// </summary>
        public static bool IsReachable(bool showDisplay = false)
        {
            if (_isReachable == false || IsOfflineMode())
            {
                if (showDisplay)
                    WifiIcon.Show(true);
            }

            return !IsOfflineMode() && _isReachable;
        }

        public static void Init(Action callback)
        {
            _instance.StartCoroutine(_instance.WaitForNet(callback));
        }

        /// <summary>
        /// Time.time is scaled game time, so the five-second limit stretches with the time scale.
        /// The callback runs whether or not verification finished.
        /// </summary>
        private IEnumerator WaitForNet(Action callback)
        {
            var startTime = Time.time;
            while (status == InternetReachabilityVerifier.Status.PendingVerification && Time.time - startTime < 5)
            {
                yield return null;
            }

            if (callback != null)
                callback();
        }

        private void ReachabilityStatusChanged(InternetReachabilityVerifier.Status newStatus)
        {
            status = newStatus;

            switch (newStatus)
            {

                case InternetReachabilityVerifier.Status.NetVerified:
                    _isReachable = true;
                    break;

                case InternetReachabilityVerifier.Status.Error:
                    Debug.Log("Reachability - Error: " + _internetReachabilityVerifier.lastError);
                    _isReachable = false;
                    break;

                // Any status other than NetVerified leaves the flag false, including the pending
                // state.
                case InternetReachabilityVerifier.Status.Offline:
                case InternetReachabilityVerifier.Status.PendingVerification:
                case InternetReachabilityVerifier.Status.Mismatch:
                    _isReachable = false;
                    break;
            }
        }

        /// <summary>
        /// The serialized flag always wins. Forced mode ends the first time it is checked after the
        /// interval: if it started at server time t, a check at t+600 s still returns true, while
        /// one at t+901 s clears it and returns false.
        /// </summary>
        private static bool IsOfflineMode()
        {
            if (_instance._offlineMode)
            {
                return true;
            }

            if (ForcedOfflineMode)
            {
                if (_instance._debugMode || Log.Validate(Log.Type.Server, Log.Verbosity.Info))
                {
                    Debug.Log("Reachability : IsOfflineMode()");
                }

                var diff = TimeSpan.FromSeconds(_FORCE_OFFLINE_INTERVAL);
                if (NetManager.Instance.ServerTimeUTC - _offlineModeStart > diff)
                {
                    ForcedOfflineMode = false;
                    _offlineModeStart = DateTime.MinValue;
                    return false;
                }

                return true;
            }

            return false;
        }

        public static void TempOfflineMode()
        {
            if (_instance._debugMode || Log.Validate(Log.Type.Server, Log.Verbosity.Warning))
            {
                Debug.LogWarning("Reachability : TempOfflineMode()");
            }

            _offlineModeStart = NetManager.Instance.ServerTimeUTC;
            ForcedOfflineMode = true;
        }

        #endregion Functions
    }
}
