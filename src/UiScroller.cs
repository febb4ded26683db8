/*
 * Owns a list of toggle slides spawned under a content transform and applies bulk actions to them.
 * Spawning records each slide's list index and a back-reference to this scroller, which slides use
 * to remove themselves. ToggleAll skips inactive or non-interactable slides. ToggleAllNoCall sets
 * every slide without firing its callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiScroller : MonoBehaviour
{
  [SerializeField] private Transform _content;
  private List<UiToggleSlide> _slides = new List<UiToggleSlide>();

  public UiToggleSlide SpawnSlide(UiToggleSlide resource)
  {
    UiToggleSlide slide = Instantiate(resource);
    if (slide == null)
    {
      return null;
    }

    slide.transform.SetParent(_content, false);

    // The index is the list count at spawn time. Removing an earlier slide shifts later ones, so
    // stored indexes can go stale.
    slide.ScrollerIndex = _slides.Count;
    slide.Scroller = this;
    _slides.Add(slide);

    return slide;
  }

  public T SpawnSlide<T>(T resource) where T : UiToggleSlide
  {
    T slide = Instantiate(resource);
    if (slide == null)
    {
      return default(T);
    }

    slide.transform.SetParent(_content, false);

    slide.ScrollerIndex = _slides.Count;
    slide.Scroller = this;
    _slides.Add(slide);

    return slide;
  }

  public void ClearSlides()
  {
    for (int i = 0; i < _slides.Count; i++)
    {
      if (_slides[i] == null)
      {
        continue;
      }

      Destroy(_slides[i].gameObject);
    }

    _slides = new List<UiToggleSlide>();
  }

  public void ToggleAll(bool isOn)
  {
    for (int i = 0; i < _slides.Count; i++)
    {
      if (!_slides[i].gameObject.activeSelf || !_slides[i].GetInteractable())
      {
        continue;
      }

      _slides[i].ManualToggle(isOn);
    }
  }

  public void ToggleAllNoCall(bool isOn)
  {
    for (int i = 0; i < _slides.Count; i++)
    {
      _slides[i].ManualToggleNoCall(isOn);
    }
  }

  public void RemoveSlide(UiToggleSlide slide)
  {
    // Uses the stored index when it still points at this slide, and otherwise falls back to a
    // search by reference.
    if (_slides.Count > slide.ScrollerIndex && _slides[slide.ScrollerIndex] == slide)
    {
      _slides.RemoveAt(slide.ScrollerIndex);
      Destroy(slide.gameObject);
      return;
    }
    
    _slides.Remove(slide);
    Destroy(slide.gameObject);
  }

  public void RemoveAllChecked()
  {
    // Iterates over a copy because each removal changes _slides.
    List<UiToggleSlide> slideCopy = new List<UiToggleSlide>(_slides);
    for (int i = 0; i < slideCopy.Count; i++)
    {
      slideCopy[i].RemoveIfSelected();
    }
  }

  public List<UiToggleSlide> ReturnSelectedSlides()
  {
    List<UiToggleSlide> selectedSlides = new List<UiToggleSlide>();
    for (int i = 0; i < _slides.Count; i++)
    {
      if (_slides[i].IsSelected())
      {
        selectedSlides.Add(_slides[i]);
      }
    }
    return selectedSlides;
  }
}
