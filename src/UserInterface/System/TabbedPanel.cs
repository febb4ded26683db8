/*
 * Keeps at most one of several serialized panels visible. All panels start hidden, and ChangeTab
 * shows the requested panel after hiding the current one. Requesting the open tab again closes it
 * and leaves no tab active.
 */
using UnityEngine;
using UserInterface.System;
using UnityEngine.UI;
using System;

namespace UserInterface.System
{
    public class TabbedPanel : MonoBehaviour
    {
        [Serializable]
        private struct TabData
        {
            public Button tab;
            public GameObject panel;
        }

        [SerializeField]
        private TabData[] _tabs;

        /// <summary>
        /// -1 means no tab is open.
        /// </summary>
        private int _activeTab = -1;

        private void Start()
        {
            for (int i = 0; i < _tabs.Length; i++)
            {
                TabData tab = _tabs[i];

                tab.panel.SetActive(false);
            }
        }

        public int ActiveTab
        {
            get
            {
                return _activeTab;
            }
        }

        /// <summary>
        /// An out-of-range index closes the current tab and opens nothing, e.g. ChangeTab(-1) with
        /// tab 2 open hides it and leaves ActiveTab at -1.
        /// </summary>
        public void ChangeTab(int newTab = -1)
        {
            if (_tabs == null)
            {
                return;
            }

            if (newTab == _activeTab)
            {
                DeactivateTab(newTab);
                return;
            }

            if (_activeTab >= 0 && _activeTab < _tabs.Length)
            {
                DeactivateTab(_activeTab);
            }

            ActivateTab(newTab);
        }

        private void ActivateTab(int tab)
        {
            if (_tabs == null || tab < 0 || tab >= _tabs.Length)
            {
                return;
            }

            _tabs[tab].panel.SetActive(true);
            _activeTab = tab;
        }

        private void DeactivateTab(int tab)
        {
            if (_tabs == null || tab < 0 || tab >= _tabs.Length)
            {
                return;
            }

            _tabs[tab].panel.SetActive(false);
            _activeTab = -1;
        }
    }
}
