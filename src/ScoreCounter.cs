/*
 * Shows the session score and counts up smoothly toward it, storing the displayed value in the
 * profile.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ScoreCounter : MonoBehaviour
{
	private Text label;

	private int target;

	private int current;

	private GameObject cache;

	private float updateSpeed = 20f;

	private void Awake()
	{
		label = GetComponent<Text>();
	}

	private void Update()
	{
		if (MatchRunner.IsSpawned() && !(MatchMediator.CurrentPayload == null))
		{
			if (cache != MatchMediator.CurrentPayload)
			{
				// On a new payload, the count starts at the current score, so it doesn't count up
				// from the previous level's value.
				current = SessionAssistant.main.score;
				cache = MatchMediator.CurrentPayload;
			}
			target = SessionAssistant.main.score;
			// With an updateSpeed of 20 and a delta time of 0.02, each frame covers 40% of the
			// gap. A gap of 100 moves 40, and rounding up guarantees the count arrives.
			current = Mathf.CeilToInt(Mathf.MoveTowards(current, target, Time.deltaTime * (float)(target - current) * updateSpeed));
			label.text = current.ToString();
			MatchMediator.CurrentProfile.currentScoreCounter = current;
		}
	}
}
