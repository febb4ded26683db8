/*
 * Reward item that spawns a 3D prefab from the asset library as its child with a reset local
 * transform. One frame later it moves the spawned renderers to layer 5 and swaps their shadow
 * materials. The amount is ignored.
 */
using System.Collections;
using LANTAVAN.AssetLibrary;
using UnityEngine;

public class RewardObject : RewardItem
{
	public string prefabToSpawn;

	public Material replacementShadow;

	private GameObject _spawn;
	
	public override void SetUp (int amount)
	{
		// If the asset is missing, nothing is spawned and no coroutine starts, so _spawn stays
		// null.
		if (AssetLibraryAssistant.AssetExists(prefabToSpawn) == false)
			return;

		GameObject prefab = AssetLibraryAssistant.Load<GameObject>(prefabToSpawn);
		
		_spawn = Instantiate(prefab) as GameObject;
		_spawn.transform.SetParent(transform);
		_spawn.transform.localPosition = Vector3.zero;
		_spawn.transform.localEulerAngles = Vector3.zero;
		_spawn.transform.localScale = Vector3.one;

		StartCoroutine(ReplaceBrokenShadow());
	}

	/// <summary>
	/// Waits until the end of the frame before editing renderers. Materials whose name contains
	/// Shadow_Mat are replaced and all others are copied. The new array is assigned only when
	/// replacementShadow is set, while the layer change applies either way.
	/// </summary>
	private IEnumerator ReplaceBrokenShadow() {
		yield return new WaitForEndOfFrame();

		Renderer[] renderers = _spawn.GetComponentsInChildren<Renderer>();
		for(int i = 0; i < renderers.Length; ++i) {
		    renderers[i].gameObject.layer = 5;
		    Material[] mats = new Material[renderers[i].sharedMaterials.Length];
			
		    bool replacedShadow = false;
			for(int j = 0; j < renderers[i].sharedMaterials.Length; ++j) {
				if (renderers[i].sharedMaterials[j].name.Contains("Shadow_Mat")) {
					mats[j] = replacementShadow;
				} else {
					mats[j] = renderers[i].sharedMaterials[j];
				}
			}

			if(replacementShadow) 
				renderers[i].sharedMaterials = mats;
		}
	}
}
