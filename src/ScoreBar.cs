/*
 * Fills a slider with the session score as a fraction of the third-star score. The bar eases
 * toward the score rather than jumping to it. It restarts from zero whenever CurrentPayload
 * changes to a new object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class ScoreBar : MonoBehaviour
{
	private Slider slider;

	private float target;

	private float current;

	private int max;

	private GameObject cache;

	private void Awake()
	{
		slider = GetComponent<Slider>();
	}

	private void Update()
	{
		if (!(SessionAssistant.main == null) && MatchMediator.CurrentProfile != null)
		{
			if (cache != MatchMediator.CurrentPayload)
			{
				cache = MatchMediator.CurrentPayload;
				current = 0f;
				max = MatchMediator.CurrentProfile.thirdStarScore;
				// Also reconfigures every ScoreBarNotch in the scene, so the notches match the new
				// level's thresholds.
				Reconfigure();
			}
			target = SessionAssistant.main.score;
			// Each step covers half the remaining gap per second, rounded up. For example, with
			// current 0, target 100 and a delta time of 0.02, the step is 1. Rounding up makes the
			// bar actually reach the target instead of creeping toward it forever.
			current = Mathf.CeilToInt(Mathf.MoveTowards(current, target, Time.deltaTime * (target - current) / 2f));
			// For example, 1500 out of a third-star score of 3000 gives a slider value of 0.5.
			slider.value = current / (float)max;
		}
	}

	private void Reconfigure()
	{
		ScoreBarNotch[] notches = Object.FindObjectsOfType<ScoreBarNotch>();
		foreach (ScoreBarNotch scoreBarNotch in notches)
		{
			scoreBarNotch.Reconfigure();
		}
	}
}
