/*
 * Completes async-style calls at once by invoking the callback, if one is given, with a new Result
 * and, in the generic overloads, with default(T); the extra object argument is ignored.
 */
using SocialModule;
using UnityEngine;

public class ParseStandinAsync : MonoBehaviour
{
    public static void AsyncResult(System.Action<Result> callback)
    {
        if (callback != null)
        {
            callback(new Result());
        }
    }

    public static void AsyncResult<T>(System.Action<Result, T> callback)
    {
        if (callback != null)
        {
            callback(new Result(), default(T));
        }
    }

    public static void AsyncResult<T>(object obj, System.Action<Result, T> callback)
    {
        if (callback != null)
        {
            callback(new Result(), default(T));
        }
    }
}
