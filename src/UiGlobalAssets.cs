/*
 * Supplies shared UI sprites, such as button styles, from a lazily spawned prefab. The private
 * Instance loads and instantiates the prefab once and checks that it carries this component. It
 * then parents the object under the main canvas's UI container, or otherwise marks it to survive
 * scene loads. GetButtonStyle indexes the sprite array by the enum value.
 */
using LANTAVAN.Localization;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

public class UiGlobalAssets : MonoBehaviour
{
  private static UiGlobalAssets _instance;

  [SerializeField] private Sprite[] _buttonStyles;

  private static UiGlobalAssets Instance
  {
    get
    {
      if (_instance != null)
      {
        return _instance;
      }

      Object objectResource = Resources.Load("Ui_GlobalAssets");
      if (objectResource == null)
      {
        Debug.LogError("Could not find global ui assets resource!");
        return null;
      }

      GameObject spawnedResource = Instantiate(objectResource) as GameObject;
      if (spawnedResource == null)
      {
        Debug.LogError("Could not spawn global ui assets storage!");
        return null;
      }

      _instance = spawnedResource.GetComponent<UiGlobalAssets>();
      if (_instance == null)
      {
        Debug.LogError("Global ui assets resource did not have the correct component on it! (UiGlobalAssets)");
        // The spawned copy is discarded so a failed lookup leaves no stray object, and the next
        // access tries again from the start.
        Destroy(spawnedResource);
        return null;
      }

      spawnedResource.name = "GlobalAssets";
      if (MainCanvas.Instance.UiContainer != null)
      {
        //Move to main canvas if available
        spawnedResource.transform.SetParent(MainCanvas.Instance.UiContainer, false);
      }
      else
      {
        //Don't destroy when a level is loaded if not reparented
        DontDestroyOnLoad(spawnedResource);
      }
      
      _instance = spawnedResource.GetComponent<UiGlobalAssets>();

      return _instance;
    }
  }

  public static Sprite GetButtonStyle(ButtonStyle style)
  {
    if (Instance == null || Instance._buttonStyles == null || Instance._buttonStyles.Length <= 0)
    {
      return null;
    }

    int index = (int)style;
    // An out-of-range style falls back to the first sprite; value 7 with 3 sprites returns index
    // 0.
    if (index < 0 || index >= Instance._buttonStyles.Length)
    {
      index = 0;
    }

    return Instance._buttonStyles[index];
  }
}
