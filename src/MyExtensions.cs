/*
 * Extension that calls an Action only when it is non-null.
 */
using System;

public static class MyExtensions
{
    public static void InvokeIfNotNull(this Action action)
    {
		if(action != null)
		{
			action();
		}
    }
}
