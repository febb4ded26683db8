/*
 * Pans the camera sideways when the pointer is dragged over objects tagged "ScrollCollider",
 * keeping x between minX and maxX. SetCameraBounds computes those limits by stepping the camera
 * until the bound markers are on screen. Update watches the screen size and calls
 * ChangeOrientation on each change, which resets position, field of view, rotation and pan speed
 * and then recomputes bounds from RestaurantBuilder's displayed size. SmoothMoveView runs the
 * MoveCamera coroutine, and while it runs LateUpdate ignores dragging.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraDrag : MonoBehaviour
{
    //--> Camera Move
    private Vector3 panOrigin;
    /// <summary>
    /// Multiplies the drag distance in viewport units; ChangeOrientation sets it to 6 in landscape
    /// and 3 in portrait.
    /// </summary>
    private float panSpeed = 3f;
    /// <summary>
    /// Placeholder limits until SetCameraBounds overwrites them.
    /// </summary>
    private float minX = -0.1f;
    private float maxX = 4.5f;
    private Vector3 oldPos;

    //--> FullVersion
    private bool _isLandscape;

    //--> Portrait Bounds
    public Transform leftBounds, rightBounds;

    //--> Ray
    private Ray _ray;
    private RaycastHit _hit;

    public bool cameraSet;

    //--> Drag Trigger
    bool _scrollActive = true;
    bool _scrollTriggered;

    Vector3 _startPosition;
    Coroutine _cameraMoving;

    //--> StartPositions
    Vector3 _landScapePosition = new Vector3(1.625f, -0.031f, -4.95f);
    /// <summary>
    /// Starts at (0,0), so the first Update finds a mismatch and runs ChangeOrientation once.
    /// </summary>
    Vector2 CurrentResolution = new Vector2();

    public TransparencySortMode m_TransparencySortMode = TransparencySortMode.Orthographic;

    //--> Camera
    float _portraitFOV = 50;
    float _landscapeFOV = 35.8f;

    Vector3 _portraitRotation = new Vector3(13.82f, 0.0f, 0.0f);
    Vector3 _landscapeRotation = new Vector3(0, 0, 0);

    void Start()
    {
        _startPosition = Camera.main.transform.position;
        Camera.main.transparencySortMode = m_TransparencySortMode;
    }

    void Update()
    {
        // Width greater than height counts as landscape, so a square screen is treated as
        // portrait.
        if (!(Screen.width == CurrentResolution.x && Screen.height == CurrentResolution.y)) {
            CurrentResolution = new Vector2(Screen.width, Screen.height);
            ChangeOrientation(CurrentResolution.x > CurrentResolution.y);
        }
    }

    private void LateUpdate()
    {
        // Dragging waits until SetCameraBounds has finished and ToggleScroll has not switched it
        // off.
        if (!cameraSet || !_scrollActive)
            return;
            
        // While a smooth move is running, dragging is skipped so the two don't both write the
        // position.
        if (_cameraMoving != null)
            return;

        _ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(_ray, out _hit)) {

            // A drag starts only on a press over a ScrollCollider; if the ray leaves it, movement
            // pauses but _scrollTriggered stays set until release.
            if (_hit.collider.gameObject.tag == "ScrollCollider") {
                
                if (Input.GetMouseButtonDown(0)) {
                    _scrollTriggered = true;
                    // Get the current position of this transform
                    oldPos = transform.position;
                    // Get the X,Y Pos of touch Position
                    panOrigin = Camera.main.ScreenToViewportPoint(Input.mousePosition);
                }
                if (Input.GetMouseButton(0) && _scrollTriggered) {

                    // Viewport delta, where 1 spans the screen. Example: dragging x from 0.6 to
                    // 0.4 gives -0.2; with panSpeed 3, move.x = oldPos.x + 0.6, so dragging left
                    // moves the camera right.
                    Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition) - panOrigin;

                    Vector3 move = oldPos + -pos * panSpeed;
                    // Only x is clamped to [minX, maxX].
                    transform.position = new Vector3(Mathf.Clamp(move.x, minX, maxX), transform.position.y, move.z);
                }
            }
        }

        // Checked outside the raycast, so releasing anywhere ends the drag.
        if (Input.GetMouseButtonUp(0)) {
            _scrollTriggered = false;
        }
    }

    /// <summary>
    /// Places the markers at x -1 and size*2-1 to match chunks spaced 2 apart, starts at the centre
    /// size-1, then steps 0.005 left until the left marker projects on screen (minX) and right
    /// until the right one does (maxX). Example: size 3 gives markers at -1 and 5 and a start at 2.
    /// </summary>
    public void SetCameraBounds(int restaurantSize, bool setMinX = false, bool setMaxX = false)
    {
        cameraSet = false;

        leftBounds.position = new Vector3(-1, leftBounds.position.y, leftBounds.position.z);
        rightBounds.position = new Vector3((restaurantSize * 2) -1, rightBounds.position.y, rightBounds.position.z);
        transform.position = new Vector3(restaurantSize -1, transform.position.y, transform.position.z);

        // Each loop ends only once moving this transform shifts the marker's projection across the
        // screen edge.
        while (Camera.main.WorldToScreenPoint(leftBounds.position).x < 0)
        {
            transform.position = new Vector3(transform.position.x - 0.005f, transform.position.y, transform.position.z);
        }

        minX = transform.position.x;

        // Starts from minX, so maxX is never below minX.
        while (Camera.main.WorldToScreenPoint(rightBounds.position).x - Screen.width > 0)
        {
            transform.position = new Vector3(transform.position.x + 0.005f, transform.position.y, transform.position.z);
        }

        maxX = transform.position.x;
        // Default resting point 1.5 right of minX, capped at maxX; e.g. minX 0.2 and maxX 1.0
        // gives 1.0.
        float middle = minX + 1.5f;

        if(middle > maxX)
        {
            middle = maxX;
        }

        // setMinX false gives middle whatever setMaxX is; both true gives maxX; setMinX alone
        // gives minX.
        if(!setMinX)
            transform.position = new Vector3(middle, transform.position.y, transform.position.z);
        else if(setMaxX)
            transform.position = new Vector3(maxX, transform.position.y, transform.position.z);
        else
            transform.position = new Vector3(minX, transform.position.y, transform.position.z);

        cameraSet = true;
    }

    public void ToggleScroll(bool scrollActive)
    {
        _scrollActive = scrollActive;
    }

    public void ChangeOrientation(bool landscape)
    {
        RestaurantBuilding.RestaurantData state = LANTAVAN.Server.RestaurantStateAssistant.Load();
        if (landscape)
        {
            // The running lerp would keep pulling toward its old target after the reset, so it is
            // stopped first.
            if (_cameraMoving != null)
            {
                StopCoroutine(_cameraMoving);
                _cameraMoving = null;
            }

            // Scrolling is held off while position and bounds are replaced.
            _scrollActive = false;
            Camera.main.transform.position = _landScapePosition;
            Camera.main.fieldOfView = _landscapeFOV;
            Camera.main.transform.eulerAngles = _landscapeRotation;
            panSpeed = 6;
            SetCameraBounds(RestaurantBuilder.Instance.GetCurrentDisplaySize());
            FeedHandler.Instance.StopContinuedFeed();
            _scrollActive = true;

        }
        else
        {
            if (_cameraMoving != null)
            {
                StopCoroutine(_cameraMoving);
                _cameraMoving = null;
            }

            _scrollActive = false;
            if (!FeedHandler.Instance.FeedActive)
                FeedHandler.Instance.TriggerContinuedFeed();
            // Portrait returns to the position captured in Start.
            Camera.main.transform.position = _startPosition;
            Camera.main.fieldOfView = _portraitFOV;
            Camera.main.transform.eulerAngles = _portraitRotation;
            panSpeed = 3;
            SetCameraBounds(RestaurantBuilder.Instance.GetCurrentDisplaySize());
            _scrollActive = true;
        }

        _isLandscape = landscape;
    }

    /// <summary>
    /// Target x is chunk*2 - 2.5, floored at minX; e.g. chunk 3 gives 3.5. A move starts only if it
    /// is over 1 unit away, and it replaces any running move.
    /// </summary>
    public void SmoothMoveView(int chunk, float time)
    {
        float demon = ((chunk * 2) - 2.5f);

        if (demon < minX)
            demon = minX;

        Vector3 end = new Vector3(demon, transform.position.y, transform.position.z);

        if (Mathf.Abs(end.x - transform.position.x) > 1)
        {
            if (_cameraMoving != null)
                StopCoroutine(_cameraMoving);
            _cameraMoving = StartCoroutine(MoveCamera(end, time));
        }
    }

    IEnumerator MoveCamera(Vector3 targetPosition, float time)
    {
        float i = 0.0f;
        // time 0 makes rate infinite, so i passes 1 on the first frame and the camera jumps to the
        // target.
        float rate = 1.0f / time;
        Vector3 startPos = transform.position;

        // The upper limit is applied here; SmoothMoveView has already applied the lower one.
        if (targetPosition.x > maxX)
            targetPosition = new Vector3(maxX, targetPosition.y, targetPosition.z);

        while (i < 1.0f) {
            i += Time.deltaTime * rate;
            // Lerp clamps t, so the last step lands exactly on the target even when i overshoots
            // 1.
            transform.position = Vector3.Lerp(startPos, targetPosition, i);
            yield return null;
        }

        // Clearing the handle lets LateUpdate resume dragging.
        _cameraMoving = null;

    }
}
