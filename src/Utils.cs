/*
 * Small coroutine helpers for the board.
 */
using System;
using System.Collections;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// Checks the condition at once and then every 'delay' seconds, and ends when it holds.
    /// </summary>
    public static IEnumerator WaitFor(Func<bool> condition, float delay)
    {
        while (!condition())
        {
            yield return new WaitForSeconds(delay);
        }
    }
}
