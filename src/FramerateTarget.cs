/*
 * Fixed answers: high frame rate is reported as on but not available, and setting or applying it
 * does nothing.
 */
using UnityEngine;

public static class FramerateTarget
{
    public static bool GetIsHighFps()
    {
        return true;
    }

    public static void SetIsHighFps(bool isHigh)
    {
        return;
    }

    public static bool GetHighFpsAvailable()
    {
        return false;
    }

    public static void ApplyTarget()
    {
    }
}
