using UnityEngine;

namespace UserInterface.States
{
    /// <summary>
    /// Activates all child objects on awake.
    /// </summary>
    public class ObjectiveActivator : MonoBehaviour
    {
        /// <summary>
        /// Children may be inactive in the prefab; they are all switched on before their own Awake
        /// would run.
        /// </summary>
        void Awake()
        {
            for(int i = 0; i < transform.childCount; ++i)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }
}
