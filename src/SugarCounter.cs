/*
 * Shows how many drops of the type dropId are still to collect, and stores that number in the
 * profile.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class SugarCounter : MonoBehaviour
{
	private Text label;

	public int dropId;

	public GameObject tick;

	private void Awake()
	{
		label = GetComponent<Text>();
	}

	private void Update()
	{
		// Runs only when both the target array and droppableAmount have an entry at dropId.
		if (!(SessionAssistant.main == null) && SessionAssistant.main.targetSugarDropsCount != null && SessionAssistant.main.targetSugarDropsCount.Length > dropId && !(MatchMediator.CurrentProfile.droppableAmount == null) && MatchMediator.CurrentProfile.droppableAmount.Length > dropId)
		{
			// Negative counts are clamped to 0, so collecting extra drops still shows the tick and
			// an empty label.
			int remaining = Mathf.Max(SessionAssistant.main.targetSugarDropsCount[dropId], 0);
			tick.gameObject.SetActive(remaining <= 0);
			label.text = ((remaining > 0) ? remaining.ToString() : string.Empty);
			MatchMediator.CurrentProfile.sugarCounters[dropId] = remaining;
		}
	}
}
