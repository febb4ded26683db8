using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Vertical touch and mouse-wheel scroller that moves content inside bounds, with elastic or
/// clamped edges and fling inertia. Does nothing until content is taller than bounds.
/// </summary>
public class Scroller : MonoBehaviour
{
    /// <summary>
    /// Optional gate polled every frame; returning false suspends all input and animation for that
    /// frame.
    /// </summary>
    public delegate bool CanScrollCheck();

    public enum ScrollType
    {
        Elastic,                
        Clamped                
    }

    /// <summary>
    /// Curve for returning to bounds; eased from 0 to 1 over _RETURN_DURATION seconds.
    /// </summary>
    private AnimationCurve returnCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);        
    /// <summary>
    /// Evaluated with inertia progress 0..1 and used as the lerp factor from start to target
    /// position.
    /// </summary>
    public AnimationCurve inertiaCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);    
    public float inertiaMultiplier = 1f;
    public RectTransform content;                            
    public RectTransform bounds;                             

    /// <summary>
    /// Fraction of screen height the pointer must travel between press and release before a release
    /// counts as a fling rather than a tap.
    /// </summary>
    private const float _TAP_THRESHOLD = 0.01f;                         
    private const float _RETURN_DURATION = 0.2f;    
    /// <summary>
    /// Clamped mode places content this far outside the edge so OutsideBounds keeps reporting true
    /// and further drags keep being clamped.
    /// </summary>
    private const float _CLAMP_OVERLAP = 0.01f;                         

    [SerializeField]
    private float _boundsHeight;

    /// <summary>
    /// Cached heights; stale until SetUp or UpdateContentHeight runs, and zero before the first
    /// setup.
    /// </summary>
    private float _contentHeight;                                             
    /// <summary>
    /// x is the lowest allowed anchored y and y the highest, before bottomPadding is added to the
    /// top end.
    /// </summary>
    private Vector2 _contentBounds;                                         

    private float _lastPosition;                                                                   
    private float _mouseDownPos;                                                        
    private float _inertia;                                                                           
    private float _inertiaDuration;
    private float _velocity;

    private bool _lerping;
    private float _startTime;
    private float _progression;
    private float _targetPos;
    private float _initalPos;

    public bool infiniteScroll = false;
    public ScrollType scrollType = ScrollType.Clamped;
    public CanScrollCheck canScrollCheck = null;

    public int bottomPadding;


    private bool CanScroll
    {
        get
        {
            if (canScrollCheck == null)
                return true;
            else
                return canScrollCheck();
        }
    }

    /// <summary>
    /// The position of the scroller normalised from 0->1
    /// </summary>
    public float NormalisedScroll
    {
        // Divides by the sum of both bound ends plus padding. With pivot 1 and content 1000 in
        // bounds 400, x is 0 and y is 600, so at y 300 with no padding this gives 0.5.
        get { return (content.anchoredPosition.y / (_contentBounds.y + _contentBounds.x + bottomPadding)); }
        set { SetScrollPosition(value, false); }
    }

    public float Inertia
    {
        get { return _inertia; }
    }

    /// <summary> 
    /// The total height of the scroll bounds 
    /// </summary>
    public float BoundsHeight
    {
        get
        {
            // Computed lazily on the first read when nothing positive was serialized; a
            // LayoutElement's preferred height wins over the bounds rect.
            if(_boundsHeight <= 0f)
            {
                LayoutElement boundsLayout = GetComponent<LayoutElement>();
                if (boundsLayout != null)
                {
                    _boundsHeight = boundsLayout.preferredHeight;
                }
                else
                {
                    _boundsHeight = bounds.rect.height;
                }
            }
            return _boundsHeight;
        }
    }

    /// <summary>
    /// Measures after the frame ends, when layout has sized the rects. Infinite scrollers skip this
    /// and must call SetUp themselves.
    /// </summary>
    private IEnumerator Start()
    {
        if (!infiniteScroll)
        {
            yield return new WaitForEndOfFrame();
            SetUp();
        }
    }

    public void SetUp()
    {
        UpdateHeights();
    }

    private void UpdateHeights()
    {
        _boundsHeight = bounds.rect.height;
        _contentHeight = content.rect.height;
        _contentBounds = FindContentBounds();
    }

    public void UpdateContentHeight()
    {
        //I don't know why it is that it works if we delay calculation by a frame, really we should be able to recalculate the height at time of call
        //seems like the rect isn't updated at the moment of calling
        StartCoroutine(WaitFrameThenAction(() => { _contentHeight = content.rect.height; _contentBounds = FindContentBounds(); }));
    }

    /// <summary>
    /// Runs the action after the current frame has rendered, by which time rect sizes reflect
    /// layout changes made this frame.
    /// </summary>
    private IEnumerator WaitFrameThenAction(Action action)
    {
        yield return new WaitForEndOfFrame();

        if (action != null)
            action();
    }

    /// <summary>
    /// Given the height of a panel in world units, works out how far we would need to move our scroller to do a complete scroll of that panel
    /// </summary>
    /// <returns></returns>
    public float ScrollDistanceFromPanelHeight(float panelHeight)
    {
        // Fraction of the scrollable range a panel covers. Content 1000 with bounds 400 gives a
        // 300 panel a value of 0.5. Equal heights divide by zero.
        return Mathf.Abs(panelHeight) / (_contentHeight - _boundsHeight);
    }

    /// <summary>
    /// Apply input and animations to the scroller
    /// </summary>
    private void Update()
    {
        // Content shorter than the view never scrolls, so no drag, inertia or return runs.
        if (!CanScroll || _contentHeight < _boundsHeight)
            return;

        float offset = 0;

        if (Input.GetMouseButtonDown(0))
        {
            if (PointInsideScrollArea(Input.mousePosition))
            {
                // A new press inside the area cancels any inertia or return animation and records
                // the start point for tap detection.
                _lastPosition = Input.mousePosition.y;
                _lerping = false;
                _inertia = 0;
                _mouseDownPos = Input.mousePosition.y;
            }
        }

        //Calculate done from user tossing the scroller
        if (Input.GetMouseButtonUp(0))
        {
            // A release while overscrolled gets no fling, so the return-to-bounds lerp takes over
            // instead.
            if (!OutsideBounds())
            {
                if (Mathf.Abs(_mouseDownPos - Input.mousePosition.y) > (_TAP_THRESHOLD * Screen.height))
                    CalculateIntertia();
            }
        }

        //Offset created by user dragging the scroller
        if (Input.GetMouseButton(0))
        {
            if (Input.mousePosition.y != _lastPosition)
            {
                // Scales pixel motion to a 1136-pixel reference height, so one drag covers the
                // same content distance on any screen size.
                if (PointInsideScrollArea(Input.mousePosition))
                    offset = (Input.mousePosition.y - _lastPosition) * (1136f / Screen.height);
            }
        }
        
        //Offset created by mouse scroll wheel
        if (Mathf.Abs(Input.GetAxis("Mouse ScrollWheel")) > 0)
            offset = (Input.GetAxis("Mouse ScrollWheel") * -200f);

        //apply the offset to the scroller

        if (offset != 0)
        {
            //apply drag if we have scrolled outside of our set bounds
            if (OutsideBounds(offset))
            {
                //apply the drag
                if (scrollType == ScrollType.Elastic)
                    offset = NurfDrag(offset, _boundsHeight);

                //clamp the drag
                if (scrollType == ScrollType.Clamped)
                {
                    // Moving below the lower end snaps to just past it; otherwise the move went
                    // past the upper end, so it snaps just past the top plus padding.
                    if (content.anchoredPosition.y + offset < _contentBounds.x)
                        offset = (_contentBounds.x - content.anchoredPosition.y - _CLAMP_OVERLAP);
                    else
                        offset = (_contentBounds.y - content.anchoredPosition.y + _CLAMP_OVERLAP + bottomPadding);
                }
            }

            float pos = offset + content.anchoredPosition.y;
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, pos);
            // Update the anchor only when movement was applied, so the next frame's delta is
            // measured from here.
            _lastPosition = Input.mousePosition.y;
        }
        else
        {
            //apply intertia if we have some
            if (Mathf.Abs(_inertia) > 0)
                ApplyInertia();
            else
            {
                //return to bounds of not already dragging
                if (!Input.GetMouseButton(0) && OutsideBounds())
                    LerpToBounds();
            }
        }

        // Smoothed drag speed in units per second; the Max guard avoids a zero frame time. The
        // release fling reads this value.
        if (Input.GetMouseButton(0))
            _velocity = Mathf.Lerp(_velocity, offset / Mathf.Max(Time.deltaTime, 0.0001f), Time.deltaTime * 10f);
    }

    /// <summary>
    /// Clamps the scroller to the element, two values can be returned. If elements are smaller than the scroller
    /// then both values will be the scroller height
    /// </summary>
    /// <returns></returns>
    private Vector2 FindContentBounds()
    {
        // Top-pivoted content scrolls with y from 0 up to the overflow; any other pivot uses the
        // mirrored range below zero.
        if (Mathf.Approximately(content.pivot.y, 1))
            return new Vector2(0, _contentHeight - _boundsHeight);
        else
            return new Vector2(-(_contentHeight - _boundsHeight), 0);
    }

    /// <summary>
    /// Test to see if the scroller is outside its set bounds
    /// </summary>
    /// <param name="offset"></param>
    /// <returns></returns>
    private bool OutsideBounds(float offset = 0)
    {        
        float pos = content.anchoredPosition.y + offset;

        return (pos < _contentBounds.x || pos > _contentBounds.y + bottomPadding);
    }

    /// <summary>
    /// How far outside the set bounds is the scroller
    /// </summary>
    /// <param name="offset"></param>
    /// <returns></returns>
    private float OutsideBoundDistance(float offset = 0)
    {        
        float pos = content.anchoredPosition.y + offset;

        // Distance past whichever end is exceeded. The upper branch measures the distance to the
        // padded edge.
        if (pos < _contentBounds.x)
            return _contentBounds.x - pos;
        else
            return pos - (_contentBounds.y + bottomPadding);
    }
    
    /// <summary>
    /// Immediatly stop this scroller, cancel any inertia or lerp-to-bounds effects.
    /// </summary>
    public void StopMovement()
    {
        _inertia = 0f;
        _lerping = false;
        // Forces the progress to its end value so an in-flight animation reads as finished.
        _progression = 1f;
    }

    public void SetScrollPosition(float normalizedPos, bool usePadding)
    {
        int offset = usePadding ? bottomPadding : 0;

        if(!_lerping)
        {
            content.anchoredPosition = new Vector2(0f, normalizedPos * (_contentBounds.y + _contentBounds.x) + offset);
        }
        else
        {
            // During a lerp, the jump is also applied to the animation's start and end so the
            // animation continues relative to the new position.
            float delta = (content.anchoredPosition.y - (normalizedPos * (_contentBounds.y + _contentBounds.x) + offset));
           
            content.anchoredPosition = new Vector2( 0f, normalizedPos * (_contentBounds.y + _contentBounds.x) + offset);
         
            _initalPos -= delta;
            _targetPos -= delta;
        }       
    }

    /// <summary>
    /// Calculate how much inertia scroller should gain
    /// </summary>
    private void CalculateIntertia()
    {
        _inertia = _velocity * inertiaMultiplier;
        _velocity = 0f;
    }

    /// <summary>
    /// Slow the scroller down over time
    /// </summary>
    private void ApplyInertia()
    {
        if (!_lerping)
        {
            //initialize
            _lerping = true;
            _initalPos = content.anchoredPosition.y;
            // Travel grows with the square of inertia while keeping its sign. Inertia 10 aims 160
            // units ahead.
            _targetPos = _initalPos + (_inertia * Mathf.Abs(_inertia) * .8f * 2);
            _startTime = Time.time;
            // Duration scales with inertia: 30 gives one second and 15 gives half a second.
            _inertiaDuration = Mathf.Abs(_inertia / 30);
        }

        //animate
        _progression = Mathf.Clamp((Time.time - _startTime) / _inertiaDuration, 0, 1);

        float newPos = Mathf.Lerp(_initalPos, _targetPos, inertiaCurve.Evaluate(_progression));

        if (infiniteScroll == false)
        {
            // Passing either end of a finite scroller ends the fling, and the next frame's return
            // lerp brings it back.
            if (newPos < _contentBounds.x || newPos > _contentBounds.y + bottomPadding)
                _progression = 1f;
        }

        content.anchoredPosition = new Vector3(content.anchoredPosition.x, newPos, 0);

        //terminating
        if (_progression == 1)
        {
            _inertia = 0;
            _lerping = false;
        }
    }

    /// <summary>
    /// Return the scroller to its bounds, triggered once the user stops dragging the scollbar
    /// </summary>
    private void LerpToBounds()
    {
        if (!_lerping)
        {
            //initialize
            _initalPos = content.anchoredPosition.y;
            // Target is the nearest in-range position, including the bottom padding.
            _targetPos = Mathf.Clamp(_initalPos, _contentBounds.x, _contentBounds.y + bottomPadding);
            _startTime = Time.time;
            _lerping = true;
        }

        //animate
        _progression = Mathf.Clamp((Time.time - _startTime) / _RETURN_DURATION, 0, 1);

        _progression = Mathf.Clamp((Time.time - _startTime) / _RETURN_DURATION, 0, 1);
        float newPos = Mathf.Lerp(_initalPos, _targetPos, returnCurve.Evaluate(_progression));
        content.anchoredPosition = new Vector3(content.anchoredPosition.x, newPos, 0);

        //terminating
        if (_progression == 1)
        {
            // Resets progress so the next return animation starts from zero.
            _progression = 0;
            _lerping = false;
        }
    }

    /// <summary>
    /// Drag the scroller depending on its position in relation to the bounds
    /// </summary>
    private float NurfDrag(float movementOffset, float viewSize)
    {
        // Resistance grows with overscroll: at zero overscroll a drag moves half as far, and at
        // one full view height beyond the edge it stops moving.
        float diff = viewSize - OutsideBoundDistance();
        float ratio = diff / viewSize / 2f;

        return movementOffset * ratio;
    }

    private bool PointInsideScrollArea(Vector2 mousePos)
    {
        // Hit test uses the UI camera, so screen points are mapped through that camera rather than
        // overlay space.
        return RectTransformUtility.RectangleContainsScreenPoint(bounds, mousePos, UiCamera.Camera);
    }
    
    /// <summary>
    /// Convert world units into local coordinates
    /// </summary>
    /// <param name="height"></param>
    /// <returns></returns>
    private float WorldToLocalY(float height)
    {
        float unitDimension = UiCamera.Camera.orthographicSize * 2;
        // Pixels per world unit for an orthographic camera: screen height over twice the
        // orthographic size.
        float unitToDimension = Screen.height / unitDimension;

        return height / unitToDimension;
    }

    /// <summary>
    /// Find a rect that reflects the style and position of an elements RectTransform, used for finding position of rect in UI space
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public Rect FindScreenRect(RectTransform t)
    {
        Rect rect = t.rect;

        // Rect x and y are the lower-left corner in local space; both corners are moved to world
        // space, so the result is in world units.
        Vector3 upperCorner = t.TransformPoint(new Vector3(rect.x, rect.y, 0));
        Vector3 lastCorner = t.TransformPoint(new Vector3(rect.x + rect.width, rect.y + rect.height, 0));

        Rect realRect = new Rect(upperCorner.x, upperCorner.y, lastCorner.x - upperCorner.x, lastCorner.y - upperCorner.y);

        return realRect;
    }

    /// <summary>
    /// Helper method to check if a scroller is moving due to user input
    /// </summary>
    /// <returns></returns>
    public bool IsScrolling()
    {
        // Counts as scrolling only above 15 units per second of smoothed drag speed.
        return (Mathf.Abs(_velocity) > 15f);
    }
}
