using UnityEngine;

namespace UserInterface.System {
    public class UiControl : MonoBehaviour
    {
        public T GetState<T>() where T : UiState
        {
            return StateMachine.State as T;
        }

        /// <summary>
        /// allowMultiple false with a 0.2 second replay time keeps rapid clicks from stacking the
        /// sound.
        /// </summary>
        public virtual void ButtonSound()
		{
			AudioController.Instance.PlaySound("UI_Pop", volume: 1f, pitchRandomization: 0.1f, spatialBlend: 0.0f, priority: 1.0f, destroyWithScene: false, allowMultiple: false, minimumReplayTime: 0.2f);
		}
    }
}
