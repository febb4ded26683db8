/*
 * Shows or hides every direct child of this object according to whether the current level
 * profile's target is listed in visibleMask, rechecking only when the current payload object
 * changes. Refresh caches the payload before testing the profile, so a null profile keeps children
 * hidden until the payload changes again.
 */
using UnityEngine;

public class ModeMask : MonoBehaviour 
{
    public FieldTarget[] visibleMask;

    private GameObject cache;

    void Update()
    {
        if (!MatchRunner.IsSpawned() || MatchMediator.CurrentPayload == null) return;

        if (cache != MatchMediator.CurrentPayload)
            Refresh();
    }

    void Refresh()
    {
        cache = MatchMediator.CurrentPayload;

        if (MatchMediator.CurrentProfile == null)
        {
            SetVisible(false);
            return;
        }

        bool state = false;

        foreach (FieldTarget tar in visibleMask)
        {
            if (tar == MatchMediator.CurrentProfile.target)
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
