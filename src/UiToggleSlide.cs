/*
 * Represents a toggle row that forwards toggles to an assigned callback and can remove itself from
 * its scroller. InvokeToggle calls the assigned action unless _ignoreCall is raised.
 * ManualToggleNoCall raises that flag around its own change to the toggle, so that change is not
 * reported.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

public class UiToggleSlide : UiControl
{
  [SerializeField] private Toggle _toggle;
  private Action<bool> _onToggle;

  public int ScrollerIndex { get; set; }
  public UiScroller Scroller { get; set; }

  private bool _ignoreCall;

  public virtual void ManualToggle(bool isOn)
  {
    if (_toggle == null)
    {
      return;
    }

    _toggle.isOn = isOn;
  }

  public virtual void ManualToggleNoCall(bool isOn)
  {
    if (_toggle == null)
    {
      return;
    }

    _ignoreCall = true;
    _toggle.isOn = isOn;
    // The flag is cleared straight away so later toggles reach the callback again.
    _ignoreCall = false;
  }

  public virtual void InvokeToggle(bool isOn)
  {
    if (_ignoreCall)
    {
      return;
    }
    
    if (_onToggle != null)
    {
      _onToggle(isOn);
    }
  }

  public void SetAction(Action<bool> callback)
  {
    _onToggle = callback;
  }

  public virtual void Remove()
  {
    if (Scroller == null)
    {
      Destroy(gameObject);
      return;
    }

    Scroller.RemoveSlide(this);
  }

  public void RemoveIfSelected()
  {
    if (IsSelected())
    {
      Remove();
    }
  }

  public bool IsSelected()
  {
    if (_toggle == null)
    {
      return false;
    }
    
    return _toggle.isOn;
  }

  public virtual void SetInteractable(bool setOn)
  {
    _toggle.interactable = setOn;
    if (!setOn)
    {
      // Making the toggle non-interactable also clears it, so a disabled slide is not left
      // selected.
      _toggle.isOn = false;
    }
  }

  public virtual bool GetInteractable()
  {
    return _toggle.interactable;
  }
}
