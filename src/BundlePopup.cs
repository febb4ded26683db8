/*
 * Loads the popup prefab through the asset library helper rather than by name through MainCanvas,
 * then links and starts its control as Popup.SpawnUi does.
 */
using UnityEngine;
using UserInterface.System;

public abstract class BundlePopup : Popup
{
	protected override void SpawnUi(string resourceName)
	{
		GameObject loadedResource = LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>(resourceName);
		SpawnedUi = MainCanvas.AddGameObject(loadedResource, Depth);
		SpawnedControl = SpawnedUi.GetComponent<PopupControl>();
		if (SpawnedControl == null) {
			return;
		}
		SpawnedControl.Base = this;
		SpawnedControl.BeginPopup();
	}
}
