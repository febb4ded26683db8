/*
 * Runs coroutines for code that has no MonoBehaviour of its own. It creates one hidden host object
 * on first use and starts each coroutine on that host.
 */
using System.Collections;
using UnityEngine;

namespace I2
{
    public class CoroutineManager : MonoBehaviour
    {
        public static Coroutine Start(IEnumerator coroutine)
        {
            if (mInstance==null)
            {
                var cr = new GameObject("_Coroutiner");
                cr.hideFlags |= HideFlags.HideAndDontSave;
                mInstance = cr.AddComponent<CoroutineManager>();
                // Only while playing does the host survive scene loads, so coroutines started at
                // runtime are not stopped by a scene change.
                if (Application.isPlaying) DontDestroyOnLoad(cr);
            }
            return mInstance.StartCoroutine(coroutine);
        }
        private static CoroutineManager mInstance = null;
    }

}
