/*
 * Shows the object only while the tutorial runs and the named checkpoint is not yet cleared;
 * otherwise the object is deactivated.
 */
using UnityEngine;

public class ShowInTutorial : MonoBehaviour
{
	public string showPastCheckpoint;
	
	// Use this for initialization
	void Start () {
    if (Mediators.Tutorial.TutorialMediator.SkipTutorial || Mediators.Tutorial.TutorialMediator.CheckPointsCleared.Contains(showPastCheckpoint))
		{
			gameObject.SetActive(false);
    }
    else
    {
      gameObject.SetActive(true);
		}
	}
}
