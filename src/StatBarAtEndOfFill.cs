/*
 * Each frame, sets a RectTransform's anchorMax.x to an Image's fill amount and keeps y; a 0.4 fill
 * gives an x of 0.4.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatBarAtEndOfFill : MonoBehaviour
{
    [SerializeField]
    private Image _fromFill;
    [SerializeField]
    private RectTransform _toRect;

    void Update()
    {
        Vector2 prevAnchor = _toRect.anchorMax;
        _toRect.anchorMax = new Vector2(_fromFill.fillAmount, prevAnchor.y);
    }
}
