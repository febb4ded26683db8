/*
 * Holds the bar's sugar-goal counters and icons, and is reached through static methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class SugarTargetBar : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _counters;

	[SerializeField]
	private Image[] _icons;

	private static SugarTargetBar _instance;

	private void Awake()
	{
		// The most recent Awake replaces _instance. The static methods do nothing until some
		// instance has awoken.
		_instance = this;
	}

	public static void ToggleRefresh(int[] targets)
	{
		if (!(_instance == null))
		{
			// Looping only to the shorter length keeps either array from overrunning the other.
			int count = Mathf.Min(_instance._counters.Length, targets.Length);
			for (int i = 0; i < count; i++)
			{
				// Only drop types with a positive target keep their counter visible.
				_instance._counters[i].SetActive(targets[i] > 0);
			}
		}
	}

	public static void UpdateIcons(int[] mask)
	{
		if (!(_instance == null))
		{
			int count = Mathf.Min(_instance._icons.Length, mask.Length);
			for (int i = 0; i < count; i++)
			{
				// Each icon takes the droppable sprite for its position.
				_instance._icons[i].sprite = MatchResources.Item.GetDrppableSprite(i);
			}
			// Gives the profile the same icon array, so it sees these sprites.
			MatchMediator.CurrentProfile.sugarIcons = _instance._icons;
		}
	}
}
