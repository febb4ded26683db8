/*
 * Sets the target score label each time a level loads. The base target comes from
 * MatchMediator.TargetScore. When that target names a person, a friend score fetched from
 * FriendMediator may later replace it.
 */
using UnityEngine;
using UnityEngine.UI;
using UserInterface.States;

[RequireComponent(typeof(Text))]
public class TargetScoreCounter : MonoBehaviour
{
	private Text label;

	private void Awake()
	{
		label = GetComponent<Text>();
		// Subscribing in Awake means loads that happen while the object is inactive still update
		// the label. OnDestroy removes the handler.
		MatchMediator.OnLevelLoaded += OnLevelLoaded;
	}

	private void OnLevelLoaded()
	{
		if (MatchMediator.CurrentProfile != null)
		{
			GameState gameState = UserInterface.System.StateMachine.State as GameState;
			// Only updates while the UI state machine is in a GameState, since the level index
			// comes from it.
			if (gameState != null)
			{
				LevelTarget target = MatchMediator.TargetScore(MatchMediator.CurrentProfile, gameState.LevelIndex);
				label.text = target.score.ToString();
				MatchMediator.CurrentProfile.targetScoreCounter = target.score;
				if (!string.IsNullOrEmpty(target.person))
				{
					FriendMediator.GetScoreTarget(gameState.LevelIndex, delegate(SocialModule.Result result, LevelTarget levelTarget)
					{
						// The callback may arrive after this component is destroyed. Unity's null
						// check on this, and the check on label, stop a write to a dead object.
						if (result.Succeeded && !(this == null) && !(label == null))
						{
							label.text = levelTarget.score.ToString();
							MatchMediator.CurrentProfile.targetScoreCounter = levelTarget.score;
						}
					});
				}
			}
		}
	}

	private void OnDestroy()
	{
		MatchMediator.OnLevelLoaded -= OnLevelLoaded;
	}
}
