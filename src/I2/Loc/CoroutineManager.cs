/*
 * Gives callers one lazily created MonoBehaviour instance through pInstance, hosted on a hidden
 * object.
 */
using UnityEngine;

namespace I2.Loc
{
    public class CoroutineManager : MonoBehaviour
    {
        public static CoroutineManager pInstance
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed component as null, so a
                // destroyed host is recreated here.
                if (mInstance == null)
                {
                    GameObject cr = new GameObject("GoogleTranslation");
                    // HideAndDontSave keeps the object out of the hierarchy and out of saved
                    // scenes.
                    cr.hideFlags |= HideFlags.HideAndDontSave;
                    mInstance = cr.AddComponent<CoroutineManager>();
                }
                return mInstance;
            }
        }

        private static CoroutineManager mInstance;
    }
}
