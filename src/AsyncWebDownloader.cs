/*
 * Fetches an image from a URL with Unity's WWW class inside a coroutine, then passes the decoded
 * texture to the caller's callback, or null when the request reports an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AsyncWebDownloader : MonoBehaviour
{
    private static AsyncWebDownloader _instance;

    public static AsyncWebDownloader Instance
    {
        get
        {
            // The first access creates a new GameObject that carries this component, so no
            // instance has to be placed in the scene beforehand.
            if (_instance == null)
            {
                GameObject DLObj = new GameObject("AsyncWebDownloader");
                _instance = DLObj.AddComponent<AsyncWebDownloader>();
            }
            return _instance;
        }
    }

    public void DownloadImage(string url, Action<Texture2D> callback)
    {
        StartCoroutine(Download(url, callback));
    }

    private IEnumerator Download(string url, Action<Texture2D> callback)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            callback(www.texture);
        }
        else
        {
            callback(null);
        }
        www.Dispose();
    }
}
