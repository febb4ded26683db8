/*
 * Shows or hides this object once at start, depending on whether the level's grid contains any
 * burner cell. It scans every column and row of the current profile and stops at the first cell
 * whose burner value is above zero. By default the object stays only on levels with burners; with
 * _inverse it stays only on levels without them. It only ever deactivates, so an object that
 * starts inactive stays inactive.
 */
using UnityEngine;

public class GameHideOnBurnerStart : MonoBehaviour
{
    [SerializeField]
    private bool _inverse;

    void Start()
    {
        int width = MatchMediator.CurrentProfile.width;
        int height = MatchMediator.CurrentProfile.height;

        bool transformEnabled = false;

        // Both loops break as soon as a burner is found, so the scan costs at most width times
        // height lookups.
        for (int i = 0; i < width; ++i)
        {
            for (int k = 0; k < height; ++k)
            {
                if (MatchMediator.CurrentProfile.GetBurner(i, k) > 0)
                {
                    transformEnabled = true;
                }

                if (transformEnabled)
                {
                    break;
                }
            }

            if (transformEnabled)
            {
                break;
            }
        }

        // Both checks together keep the object active exactly when burner presence equals
        // !_inverse.
        if(!transformEnabled && !_inverse)
        {
            gameObject.SetActive(false);
        }

        if (transformEnabled && _inverse)
        {
            gameObject.SetActive(false);
        }
    }
}
