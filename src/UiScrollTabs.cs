/*
 * Keeps one tab of a strip selected and announces each change through a serializable int event.
 */
using UnityEngine;
using UnityEngine.Events;
using UserInterface.System;

public class UiScrollTabs : UiControl
{
  [SerializeField] private UiScrollTab[] _tabs;
  private int _currentTab = -1;

  [System.Serializable]
  public class IntEvent : UnityEvent<int> { }
  public IntEvent onTabChanged;

  public void SetTab(int tab)
  {
    SetTab(tab, false);
  }

  public void SetTab(int tab, bool forceSet)
  {
    if (_currentTab == tab && !forceSet)
    {
      return;
    }
    // The unclamped value is stored, so the repeat check compares against what was requested. Tabs
    // and listeners receive the clamped index, so 5 with 3 tabs selects tab 2.
    _currentTab = tab;

    tab = Mathf.Clamp(tab, 0, _tabs.Length - 1);
    for (int i = 0; i < _tabs.Length; i++)
    {
      _tabs[i].SetState(i == tab);
    }

    onTabChanged.Invoke(tab);
  }

  #region Editor Context Menu Actions

  [ContextMenu("Set Tab 0")]
  private void SetTab0()
  {
    SetTab(0);
  }

  [ContextMenu("Set Tab 1")]
  private void SetTab1()
  {
    SetTab(1);
  }

  #endregion
}
