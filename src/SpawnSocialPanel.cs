/*
 * Instantiates the social panel prefab under a spawn point and remembers its transform, returning
 * null when no prefab is set.
 */
using System.Collections;
using UnityEngine;

public class SpawnSocialPanel : MonoBehaviour
{
  public SocialPanel socialPanel;

  public RectTransform spawnPoint;

  private Transform _spawn;

  public SocialPanel SpawnPanel()
  {
    if (socialPanel == null)
    {
      return null;
    }
    SocialPanel panel = Instantiate(socialPanel);
    _spawn = panel.transform;
    // Passing false keeps the prefab's local layout under the spawn point.
    _spawn.SetParent(spawnPoint, false);
    return panel;
  }

  public void Reposition()
  {

  }

  private IEnumerator PositionAtEndofFrame()
  {
    yield return new WaitForEndOfFrame();

    _spawn.position = new Vector3(_spawn.position.x, spawnPoint.position.y, _spawn.position.z);
  }
}
