using UnityEngine;

public class ScrollbarVisibility : MonoBehaviour
{
    [SerializeField]
    private RectTransform _scrollContainer;

    [SerializeField]
    private RectTransform _scrollRect;

    [SerializeField]
    private GameObject _scrollBar;

    [SerializeField]
    private bool _vertical;

    //Update
    private void Update()
    {
        bool active;

        // The bar is shown when the scroll content is larger than its container on the
        // chosen axis.
        if (!_vertical)
        {
            active = _scrollRect.rect.size.x > _scrollContainer.rect.size.x;
        }
        else
        {
            active = _scrollRect.rect.size.y > _scrollContainer.rect.size.y;
        }

        _scrollBar.SetActive(active);
    }
}
