/*
 * Lets any code make a registered button play its jiggle animation by key, and optionally spawns a
 * pointing hand under it. Each instance registers itself in a static key table on start, and the
 * first one with a key wins. The static StartJiggle looks up the key and forwards to that
 * instance. Stale entries are removed in OnDestroy or when they are found null at lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalJiggleTrigger : MonoBehaviour
{
  private const string _HAND_RESOURCE = "TapWhenInactive";

  /// <summary>
  /// Being static, the table is shared by all instances and outlives scene loads, and each key maps
  /// to at most one trigger.
  /// </summary>
  private static Dictionary<string, GlobalJiggleTrigger> _JiggleEntries = new Dictionary<string, GlobalJiggleTrigger>();

  [SerializeField] private Animator _animator;
  [SerializeField] private string _key;

  [SerializeField] private Transform _optionalHandParent;

  private void Start()
  {
    if (_JiggleEntries.ContainsKey(_key))
    {
      Debug.Log("Jiggle button already added with key: " + _key);
      return;
    }

    _JiggleEntries.Add(_key, this);
  }

  /// <summary>
  /// Only the registered instance removes the entry when destroyed; a duplicate that was never
  /// registered leaves it in place.
  /// </summary>
  private void OnDestroy()
  {
    if (!_JiggleEntries.TryGetValue(_key, out GlobalJiggleTrigger entry) || entry != this)
    {
      return;
    }

    _JiggleEntries.Remove(_key);
  }

  public static void StartJiggle(string key)
  {
    if (!_JiggleEntries.ContainsKey(key))
    {
      return;
    }

    if (_JiggleEntries[key] == null)
    {
      _JiggleEntries.Remove(key);
      return;
    }

    _JiggleEntries[key].StartJiggle();
  }

  public void StartJiggle()
  {
    _animator.SetTrigger("Jiggle");

    if (_optionalHandParent == null)
    {
      return;
    }

    GameObject handResource = Resources.Load<GameObject>(_HAND_RESOURCE);
    if (handResource == null)
    {
      return;
    }

    GameObject spawnedHand = Instantiate(handResource);
    if (spawnedHand == null)
    {
      return;
    }

    // Passing false keeps the hand's local layout relative to the new parent instead of its world
    // position.
    spawnedHand.transform.SetParent(_optionalHandParent, false);

    TipHandWhenInactive tipHand = spawnedHand.GetComponent<TipHandWhenInactive>();
    if (tipHand == null)
    {
      return;
    }

    tipHand.IgnoreWhenPopupActive(false);
  }
}
