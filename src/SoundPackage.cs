/*
 * Asset holding one music clip or a set of variants to pick from, ungrouped clips, and named clip
 * groups.
 */
using UnityEngine;

public class SoundPackage : ScriptableObject 
{
	[Header("Music (Leave empty if no music change desired)")]
	public AudioClip	music;
	public bool useMultipleTracks;
	public AudioClip[] variantMusic;

	[Header("Ungrouped Sound Clips")]
	public AudioClip[]	clips;

	[Header("Grouped Sound Clips")]
	public SoundPackageGroup[]	clipGroups;

	[System.Serializable]
	public struct SoundPackageGroup
	{
		public	string		name;
		public	AudioClip[]	clips;
	}
}
