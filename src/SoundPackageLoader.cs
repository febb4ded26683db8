/*
 * Loads a SoundPackage from Resources asynchronously and waits for it in a coroutine that runs on
 * AudioController. When loading finishes it replaces the controller's state clips with the
 * package's loose and grouped clips, registers each group's names, picks the music and then calls
 * the callback. A missing asset clears the state and still calls back. The static fields keep the
 * last package and its chosen variant for ReloadFieldMusic.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundPackageLoader 
{
	public static SoundPackage loadedPackage;

	private static AudioClip _chosenMusic;

	private static SoundPackageLoader _instance = null;

	public static SoundPackageLoader Instance
	{
		get{ 
			if (_instance != null) {
				return _instance;
			}
			_instance = new SoundPackageLoader ();
			return _instance;
		}
	}

	public void LoadPackage(string resource, Action callback)
	{
		ResourceRequest	loader = LoadResource( resource);
		IEnumerator		wait = WaitForLoad( loader, callback);
		// The coroutine runs on AudioController because this class is not a MonoBehaviour.
		AudioController.Instance.StartCoroutine( wait);
	}

	ResourceRequest LoadResource(string resource)
	{
		return Resources.LoadAsync<SoundPackage>( resource);
	}

	IEnumerator WaitForLoad(ResourceRequest operation, Action callback)
	{
		while (!operation.isDone) {
			yield return null;
		}

		SoundPackage pack = operation.asset as SoundPackage;

		if (pack == null) {
			AudioController.Instance.ClearAudioState();
			if( callback != null)
				callback();
			yield break;
		}
		
		// Store loaded package.
		loadedPackage = pack;
		// Reset so that the previous package's variant is not reused.
		_chosenMusic = null;

		// Add clips to AudioController's state.
		var loaded = new List<AudioClip>( pack.clips);
		var groups = new List<AudioGroup>( pack.clipGroups.Length);

		for( var i = 0; i < pack.clipGroups.Length; ++i)
		{
			// Grouped clips also join the state list, so name lookups find them.
			loaded.AddRange( pack.clipGroups[i].clips);

			var nameList = new List<string>( pack.clipGroups[i].clips.Length);

			for( var j = 0; j < pack.clipGroups[i].clips.Length; ++j)
			{
				nameList.Add( pack.clipGroups[i].clips[j].name);
			}

			groups.Add( new AudioGroup( pack.clipGroups[i].name, nameList));
		}

		// LoadNewStateClips clears the old groups, so the new groups must be added after it.
		AudioController.Instance.LoadNewStateClips( loaded);
		for (var i = 0; i < groups.Count; ++i)
			AudioController.Instance.AddAudioGroup( groups[i]);

		// Set music track.
		if (!pack.useMultipleTracks && pack.music != null) {
			AudioController.Instance.ChangeMusic (pack.music);
		}
		else if (pack.useMultipleTracks && pack.variantMusic != null && pack.variantMusic.Length > 0) {
			// The integer Range excludes its maximum, so 4 variants give an index from 0 to 3.
			int rand = UnityEngine.Random.Range (0, pack.variantMusic.Length);
			if (pack.variantMusic[rand] != null) {
				AudioClip clip = pack.variantMusic[rand];
				AudioController.Instance.ChangeMusic (clip);
				_chosenMusic = clip;
			} 
		}

		// Alert caller of completion.
		if( callback != null)
			callback();
	}

	/// <summary>
	/// Order of choice: the single music track, then the variant already chosen, then a new random
	/// variant.
	/// </summary>
	public void ReloadFieldMusic() {
		Debug.Log ("Trying to reload field music " + loadedPackage);
		if (loadedPackage != null) {
			if (!loadedPackage.useMultipleTracks && loadedPackage.music != null) {
				AudioController.Instance.ChangeMusic (loadedPackage.music);
			}
			else if( _chosenMusic != null && loadedPackage.useMultipleTracks) {
				AudioController.Instance.ChangeMusic(_chosenMusic);
			}
			else if (loadedPackage.useMultipleTracks && loadedPackage.variantMusic != null && loadedPackage.variantMusic.Length > 0) {
				int rand = UnityEngine.Random.Range (0, loadedPackage.variantMusic.Length);
				if (loadedPackage.variantMusic[rand] != null) {
					AudioController.Instance.ChangeMusic (loadedPackage.variantMusic[rand]);
				} 
			}
		}
	}

}
