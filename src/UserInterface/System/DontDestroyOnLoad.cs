/*
 * Marks its game object to survive scene loads, then removes only this component.
 */
using UnityEngine;

namespace UserInterface.System
{
    public class DontDestroyOnLoad : MonoBehaviour
    {
        private void Start()
        {
            DontDestroyOnLoad(gameObject);
            Destroy(this);
        }
    }
}
