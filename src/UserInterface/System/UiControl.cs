/*
 * Shared base for UI components, giving typed access to the current state (null if it is another
 * type) and a common button sound.
 */
using UnityEngine;

namespace UserInterface.System {
    public class UiControl : MonoBehaviour
    {
        public T GetState<T>() where T : UiState
        {
            return StateMachine.State as T;
        }

        public virtual void ButtonSound()
		{
			AudioController.Instance.PlaySound("UI_Pop", oneInstance: true, delay: 0.2f, overrideVolume: 1f);
		}
    }
}
