/*
 * Slides the booster bar sideways to fit the number of booster buttons shown. Each frame it counts
 * the active booster objects and, only when the count changes, sets the bar's anchored x to the
 * offset stored for that count.
 */
using UnityEngine;

public class GamePowerupBar : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _boosterObjects;

    [SerializeField]
    private float[] _barOffsets;

    [SerializeField]
    private RectTransform _actingTransform;

    /// <summary>
    /// -1 can never equal a real count, so the first Update always places the bar.
    /// </summary>
    private int _amountActive = -1;

    void Update()
    {
        if(_actingTransform == null)
        {
            return;
        }

        int amountActive = 0;

        for(int i = 0; i < _boosterObjects.Length; ++i)
        {
            if(_boosterObjects[i].activeSelf)
            {
                ++amountActive;
            }
        }

        if(amountActive == _amountActive)
        {
            return;
        }

        // The count picks the offset and is clamped to the array: with four offsets, two active
        // picks index 2 and five active pick index 3. The y position is reset to 0.
        _actingTransform.anchoredPosition = new Vector2(_barOffsets[Mathf.Clamp(amountActive, 0, _barOffsets.Length - 1)], 0);
        _amountActive = amountActive;
    }
}
