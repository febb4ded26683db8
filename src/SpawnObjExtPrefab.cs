using UnityEngine;

/// <summary>
/// Extension that also shows a copy of an item given by its popup, under its spawn point.
/// </summary>
public class SpawnObjExtPrefab : GenericExtPrefab
{
	[SerializeField]
	private Transform _spawnPoint;

	private GameObject _spawned;

	public void SpawnItem(GameObject item)
	{
		if (item == null)
		{
			return;
		}
		if (_spawned != null)
		{
			Destroy(_spawned);
		}
		_spawned = Instantiate(item);
		_spawned.transform.SetParent(_spawnPoint != null ? _spawnPoint : transform, false);
	}
}
