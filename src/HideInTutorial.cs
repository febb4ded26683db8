/*
 * Deactivates the object until enough levels are complete and a named checkpoint is cleared,
 * unless the tutorial is skipped.
 */
using UnityEngine;

public class HideInTutorial : MonoBehaviour
{
	public int levelWhenShown;
	public string showPastCheckpoint;
	
	// Use this for initialization
	void Start ()
	{
	  if (Mediators.Tutorial.TutorialMediator.SkipTutorial == true)
	  {
	    return;
	  }

		// With levelWhenShown 5, at least 4 completed levels are needed.
		if (Mediators.ProgressionMediator.GetCompletedLevels() < levelWhenShown - 1)
		{
			gameObject.SetActive(false);
		}
		
		if (!Mediators.Tutorial.TutorialMediator.CheckPointsCleared.Contains(showPastCheckpoint))
		{
			gameObject.SetActive(false);
		}
	}
}
