/*
 * Shows or hides every direct child of this object according to whether the current level
 * profile's limitation is listed in visibleMask. Update polls each frame and rechecks only after
 * the current payload object changes, including the first non-null one, since cache starts null;
 * with no profile, all children are hidden.
 */
using UnityEngine;

public class LimitationMask : MonoBehaviour
{
    public Limitation[] visibleMask;

    private GameObject cache;

    void First()
    {
        cache = MatchMediator.CurrentPayload;
        Refresh();
    }

    void Update()
    {
        if (!MatchRunner.IsSpawned() || MatchMediator.CurrentPayload == null) return;

        if (MatchMediator.CurrentPayload != cache)
            First();
    }

    void Refresh()
    {
        if (MatchMediator.CurrentProfile == null)
        {
            SetVisible(false);
            return;
        }

        bool state = false;

        foreach (Limitation tar in visibleMask)
        {
            if (tar == MatchMediator.CurrentProfile.limitation)
            {
                state = true;
                break;
            }
        }

        SetVisible(state);
    }

    void SetVisible(bool v)
    {
        foreach (Transform t in transform)
            t.gameObject.SetActive(v);
    }
}
