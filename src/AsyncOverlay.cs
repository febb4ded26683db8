/*
 * Provides a lazily created overlay that other code shows or hides through a static call. Instance
 * first reuses the cached object, then looks for one already in the scene, and otherwise loads a
 * prefab and adds it to the main canvas's foreground layer, hiding it at once. Show fades its
 * canvas group and does nothing if no overlay could be found or made.
 */
using UnityEngine;
using UserInterface.System;

public class AsyncOverlay : UiControl
{
  private static AsyncOverlay _instance;
  public static AsyncOverlay Instance
  {
    get
    {
      if (_instance != null)
      {
        return _instance;
      }

      _instance = FindObjectOfType<AsyncOverlay>();
      if (_instance != null)
      {
        return _instance;
      }

      AsyncOverlay resource = Resources.Load<AsyncOverlay>("Ui_AsyncOverlay");
      if (resource == null)
      {
        Debug.LogError("No async overlay resource found!");
        return null;
      }

      _instance = MainCanvas.Add(resource, UiDepth.Foreground, "AsyncOverlay");
      if (_instance == null)
      {
        Debug.LogError("Async overlay resource could not be added to the canvas!");
        return null;
      }

      _instance._canvasGroup.SetVisibleInstant(false);
      return _instance;
    }
  }

  [SerializeField] private LerpCanvasGroup _canvasGroup;

  public static void Show(bool isShown = true)
  {
    AsyncOverlay overlay = Instance;
    if (overlay == null)
    {
      return;
    }

    overlay._canvasGroup.SetVisible(isShown);
  }
}
