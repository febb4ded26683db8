/*
 * Snaps a horizontal scroll view to its nearest child after a drag. Start records the content's
 * local position for each child by stepping the ScrollRect's normalized position, then jumps to
 * the start child. DragEnd picks the closest recorded position. Update then eases the content
 * toward it each frame until it is within 0.001 units. OnDrag cancels the easing so it does not
 * fight the user.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UserInterface.Global
{
  [RequireComponent(typeof(ScrollRect))]
  public class HorizontalScrollSnap : MonoBehaviour
  {
    [SerializeField] private int _startFocus;
    private Transform _scrollContainer;
    private List<Vector3> _positions;
    private ScrollRect _scrollRect;

    private Vector3 _lerpTarget;
    private bool _lerp;

    private void Start()
    {
      _scrollRect = gameObject.GetComponent<ScrollRect>();
      // Inertia is turned off so the content stops where the drag ends and only the snap moves it.
      _scrollRect.inertia = false;
      _lerp = false;

      _scrollContainer = _scrollRect.content;
      _positions = new List<Vector3>();

      int containerLength = _scrollContainer.transform.childCount;
      if (containerLength <= 0)
      {
        return;
      }

      for (int i = 0; i < containerLength; i++)
      {
        // With 5 children the steps are 0, 0.25, 0.5, 0.75 and 1.
        _scrollRect.horizontalNormalizedPosition = i / (float) Mathf.Max(containerLength - 1, 1);
        _positions.Add(_scrollContainer.localPosition);
      }

      // With a single child the divisor is held at 1, so the normalized position stays defined.
      _scrollRect.horizontalNormalizedPosition = _startFocus / (float) Mathf.Max(containerLength - 1, 1);
    }

    private void Update()
    {
      if (!_lerp)
      {
        return;
      }

      // Each frame covers a fraction 10*deltaTime of the remaining gap, about a sixth at 60 fps,
      // so the motion slows as it nears the target.
      _scrollContainer.localPosition = Vector3.Lerp(_scrollContainer.localPosition, _lerpTarget, 10 * Time.deltaTime);

      if (Vector3.Distance(_scrollContainer.localPosition, _lerpTarget) < 0.001f)
      {
        _lerp = false;
      }
    }

    public void DragEnd()
    {
      if (!_scrollRect.horizontal)
      {
        return;
      }

      ScrollTo(FindClosestFrom(_scrollContainer.localPosition));
    }

    public void OnDrag()
    {
      _lerp = false;
    }

    public void ScrollTo(int index)
    {
      if (index < 0 || index >= _positions.Count)
      {
        return;
      }

      _lerp = true;
      _lerpTarget = _positions[index];
    }

    private void ScrollTo(Vector3 to)
    {
      _lerp = true;
      _lerpTarget = to;
    }

    private Vector3 FindClosestFrom(Vector3 start)
    {
      // With no recorded positions this returns the zero vector.
      Vector3 closest = Vector3.zero;
      float distance = float.PositiveInfinity;

      for (int i = 0; i < _positions.Count; i++)
      {
        if (Vector3.Distance(start, _positions[i]) >= distance)
        {
          continue;
        }

        distance = Vector3.Distance(start, _positions[i]);
        closest = _positions[i];
      }
      return closest;
    }
  }
}
