/*
 * Shows only the pane at the given index and hides the rest; an index outside the array hides all
 * of them.
 */
using UnityEngine;

namespace UserInterface.System
{
	//the display pane for a substate
    public class UiSubstateControl : UiControl
    {
        [SerializeField]
        private GameObject[] _panes;

        public virtual void SetPane(int index)
        {
            for (int i = 0; i < _panes.Length; i++)
            {
                _panes[i].SetActive(i == index);
            }
        }
    }
}
