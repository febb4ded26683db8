/*
 * Scrolls a ScrollRect so a chosen item's center lines up with the center of a reference rect. It
 * does this by turning the item's offset into a change of normalizedPosition. Both centers are
 * mapped into the scroll view's local space, and the difference is kept only on enabled axes. That
 * difference is then divided by how far the content can travel. With snapping, the position is set
 * at once; otherwise the LerpBehaviour base drives LerpUpdate, which interpolates from the current
 * position to the target.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollRectEnsureVisible : LerpBehaviour
{
    [Header("Scroll Data")]
    [SerializeField]
    private bool _snap;

    [SerializeField]
    private RectTransform _containerRect;

    private ScrollRect _scrollRect;          // To get info about Content Pane from
    private RectTransform _scrollTransform;  // ScrollRect transform
    private RectTransform _content;          // Content Pane


    private Vector2 _startPos;
    private Vector2 _targetPos;

    private void Awake()
    {
        _scrollRect = GetComponent<ScrollRect>();
        _scrollTransform = _scrollRect.transform as RectTransform;
        _content = _scrollRect.content;

        // Without a reference rect, items are centered in the scroll view itself.
        if(_containerRect == null)
        {
            _containerRect = GetComponent<RectTransform>();
        }
    }

    // Bring Widget in Visible Area of Content
    public void CenterOnItem(RectTransform target)
    {
        Vector3 itemCenterPositionInScroll = GetWorldPointInWidget(_scrollTransform, GetWidgetWorldPoint(target));
        Vector3 centerPositionInScroll = GetWorldPointInWidget(_scrollTransform, GetWidgetWorldPoint(_containerRect));
        Vector3 diff = centerPositionInScroll - itemCenterPositionInScroll;

        // clear axis data that is not enabled in the scrore rect
        diff.z = 0.0f;
        if (!_scrollRect.horizontal)
        {
            diff.x = 0f;
        }
        if (!_scrollRect.vertical)
        {
            diff.y = 0f;
        }

        // The scrollable range per axis is content size minus view size, e.g. 1000 content in a
        // 400 view can move 600, so an item 150 units off center shifts normalizedPosition by
        // 0.25. A near-zero range gives no offset instead of dividing by zero.
        float maxLeft = _content.rect.size.x - _scrollTransform.rect.size.x;
        float maxUp = _content.rect.size.y - _scrollTransform.rect.size.y;

        Vector2 offset = new Vector2(
                    Mathf.Abs(maxLeft) > Mathf.Epsilon ? diff.x / maxLeft : 0f,
                    Mathf.Abs(maxUp) > Mathf.Epsilon ? diff.y / maxUp : 0f);

        Vector2 targetNormalizedPosition = _scrollRect.normalizedPosition - offset;
        // Elastic and clamped views are held inside 0..1; unrestricted views may take a target
        // outside it.
        if (_scrollRect.movementType != ScrollRect.MovementType.Unrestricted)
        {
            targetNormalizedPosition.x = Mathf.Clamp01(targetNormalizedPosition.x);
            targetNormalizedPosition.y = Mathf.Clamp01(targetNormalizedPosition.y);
        }

        if (_snap)
        {
            _scrollRect.normalizedPosition = targetNormalizedPosition;
        }
        else
        {
            _startPos = _scrollRect.normalizedPosition;
            _targetPos = targetNormalizedPosition;
            LerpStart(0.0f);
        }
    }

    /// <summary>
    /// Returns the world position of the rect's center: localPosition sits at the pivot, so it is
    /// shifted by (0.5 - pivot) times size in parent space, e.g. pivot (0,1) and size 100x40 add
    /// (50,-20).
    /// </summary>
    Vector3 GetWidgetWorldPoint(RectTransform target)
    {
        // pivot position + item size has to be included
        var pivotOffset = new Vector3(
            (0.5f - target.pivot.x) * target.rect.size.x,
            (0.5f - target.pivot.y) * target.rect.size.y,
            0.0f);
        var localPosition = target.localPosition + pivotOffset;
        return target.parent.TransformPoint(localPosition);
    }

    Vector3 GetWorldPointInWidget(RectTransform target, Vector3 worldPoint)
    {
        var viewLocalPosition = target.InverseTransformPoint(worldPoint);
        return viewLocalPosition;
    }

    /// <summary>
    /// Progress from the base goes from start to target normalized positions captured when
    /// CenterOnItem began.
    /// </summary>
    protected override void LerpUpdate(float progress)
    {
        base.LerpUpdate(progress);

        _scrollRect.normalizedPosition = Vector2.Lerp(_startPos, _targetPos, progress);
    }
}
