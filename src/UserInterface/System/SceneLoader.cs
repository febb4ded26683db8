/*
 * Loads a scene asynchronously from a temporary game object that survives the switch. It runs the
 * callback once loading completes, then destroys that object. The object must persist because a
 * coroutine stops when its host object is destroyed with the old scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UserInterface.System
{
    public class SceneLoader : MonoBehaviour
    {
        public static void ChangeScene(string toScene, Action callback)
        {
            GameObject newLoader = new GameObject();
            DontDestroyOnLoad(newLoader);
            newLoader.name = "Scene Loader";

            SceneLoader newSceneLoader = newLoader.AddComponent<SceneLoader>();
            newSceneLoader.StartLoadCoroutine(toScene, callback);
        }

        public void StartLoadCoroutine(string toScene, Action callback)
        {
            StartCoroutine(SceneLoad(toScene, callback));
        }

        private IEnumerator SceneLoad(string toScene, Action callback = null)
        {
            AsyncOperation async = SceneManager.LoadSceneAsync(toScene);
            yield return async;

            if (callback != null)
            {
                callback();
            }

            Destroy(gameObject);
        }
    }
}
