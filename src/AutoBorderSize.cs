/*
 * Grows the rect outward past its anchors by the sprite's nine-slice border widths, so the image's
 * borders sit outside the anchored area. The layout system calls the horizontal pass, then the
 * vertical one. Each pass writes only its own axis of offsetMin and offsetMax. Both passes return
 * without changes when there is no sprite.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]
public class AutoBorderSize : UIBehaviour, ILayoutSelfController
{
    private Image _image;
    /// <summary>
    /// Cached lookup: GetComponent runs again only while the field compares equal to null.
    /// </summary>
    private Image MainImage
    {
        get
        {
            if (_image == null)
            {
                _image = GetComponent<Image>();
            }

            return _image;
        }
    }
    private RectTransform _rect;
    private RectTransform MainRect
    {
        get
        {
            if (_rect == null)
            {
                _rect = GetComponent<RectTransform>();
            }

            return _rect;
        }
    }

    public void SetLayoutHorizontal()
    {
        if(MainImage == null || MainRect == null || MainImage.sprite == null)
        {
            return;
        }

        //Set the width to the border size of the image
        MainRect.offsetMax = new Vector2(MainImage.sprite.border.z, MainRect.offsetMax.y);
        // Sprite.border is (left, bottom, right, top), and the left value is negated because
        // offsetMin is measured from the lower-left anchor; e.g. borders 10 and 12 give offsets
        // -10 and 12, widening the rect by 22.
        MainRect.offsetMin = new Vector2(-MainImage.sprite.border.x, MainRect.offsetMin.y);
    }

    public void SetLayoutVertical()
    {
        if (MainImage == null || MainRect == null || MainImage.sprite == null)
        {
            return;
        }

        //Set the height to the bottom border size of the image
        MainRect.offsetMax = new Vector2(MainRect.offsetMax.x, MainImage.sprite.border.w);
        MainRect.offsetMin = new Vector2(MainRect.offsetMin.x, -MainImage.sprite.border.y);
    }
}
