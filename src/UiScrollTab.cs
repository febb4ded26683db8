/*
 * Represents one tab of a tab strip; SetState switches between the selected and deselected sprites
 * and shows or hides the selected overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

public class UiScrollTab : UiControl
{
  [SerializeField] private Image _tabBackground;
  [SerializeField] private Button _tabButton;
  [SerializeField] private GameObject _selectedOverlay;

  [SerializeField] private Sprite _selectedSprite;
  [SerializeField] private Sprite _deselectedSprite;

  [SerializeField] private bool _disableOnDeselect;

  public void SetState(bool selected)
  {
    _selectedOverlay.SetActive(selected);
    _tabBackground.sprite = selected ? _selectedSprite : _deselectedSprite;

    // With _disableOnDeselect set, a selected tab's background stops receiving raycasts. A
    // deselected tab's background always receives them.
    if (_disableOnDeselect && selected)
    {
      _tabBackground.raycastTarget = false;
    }
    else
    {
      _tabBackground.raycastTarget = true;
    }
  }
  
  // Used for debugging
  [ContextMenu("Set State Selected")]
  public void SetSelected()
  {
    SetState(true);
  }

  // Used for debugging
  [ContextMenu("Set State Deselected")]
  public void SetDeselected()
  {
    SetState(false);
  }
}
