using UnityEngine;

/// <summary>
/// Holds at most one tutorial overlay at a time and hides the settings control while it is shown.
/// </summary>
public static class TutorialDarkener
{
    static GameObject _current = null;

    /// <summary>
    /// Spawns a named blocker. Checks if the blocker resource exists first. Returns the value of IsActive.
    /// </summary>
    /// <param name="resource"> The exact name of the resource. </param>
    /// <returns></returns>
    public static bool Create(string resource)
    {
        GameObject blocker = Resources.Load("Blockers/" + resource) as GameObject;

        if (blocker == null)
        {
            return false;
        }

        Replace(blocker);
        return IsActive();
    }

    /// <summary>
    /// Loads the blocker named "Level" plus the index, for example "Level12".
    /// </summary>
    public static bool Create(int index)
    {
        return Create("Level" + index);
    }

    /// <summary>
    /// Removes the current blocker.
    /// </summary>
    public static void Remove()
    {
        if (_current == null)
        {
            return;
        }

        // Object.Destroy is deferred until end of frame, and _current is not cleared here, so
        // IsActive can still report true right after this call.
        Object.Destroy(_current);

        if (UserInterface.States.GameControl.Instance != null)
        {
            UserInterface.States.GameControl.Instance.SettingsHide(false);
        }
    }

    /// <summary>
    /// Checks if a blocker currently exists.
    /// </summary>
    /// <returns></returns>
    public static bool IsActive()
    {
        return _current != null;
    }

    /// <summary>
    /// Replaces the current blocker with the passed one.
    /// </summary>
    /// <param name="resource"></param>
    static void Replace(GameObject resource)
    {
        // The previous blocker is removed before the new one is spawned, so only one is alive at a
        // time.
        Remove();
        _current = Object.Instantiate(resource);

        if (UserInterface.States.GameControl.Instance != null)
        {
            UserInterface.States.GameControl.Instance.SettingsHide(true);
        }
    }
}
