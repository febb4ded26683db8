/*
 * Keeps a label showing how much jelly is left on the board, and shows the tick once none remains.
 * Each frame it reads the count from FieldAssistant.main and stores it in
 * MatchMediator.CurrentProfile. When CurrentPayload changes to a new object, OnFirst runs first to
 * bind to that level.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class JellyCounter : MonoBehaviour
{
	public Image icon;

	public GameObject tick;

	private Text label;

	private int count;

	private GameObject _cache;

	private int _max;

	private void Awake()
	{
		label = GetComponent<Text>();
	}

	private void OnEnable()
	{
		// Refreshes the label and tick as soon as the object is enabled, without waiting for the
		// next frame.
		Update();
	}

	private void Update()
	{
		if (!(FieldAssistant.main == null) && !(MatchMediator.CurrentPayload == null))
		{
			if (_cache != MatchMediator.CurrentPayload)
			{
				OnFirst();
			}
			count = FieldAssistant.main.GetJellyCount();
			// The label is left empty at zero, so only the tick shows once all jelly is cleared.
			label.text = ((count > 0) ? count.ToString() : string.Empty);
			MatchMediator.CurrentProfile.jellyCounter = count;
			tick.gameObject.SetActive(count <= 0);
		}
	}

	private void OnFirst()
	{
		// Remembering the payload makes OnFirst run once per level rather than every frame.
		_cache = MatchMediator.CurrentPayload;
		_max = FieldAssistant.main.GetJellyCount();
		MatchMediator.CurrentProfile.jellyIcon = icon;
	}
}
