/*
 * Disables a button and greys chosen images until the player has completed enough levels, unless
 * the tutorial is skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LockInTutorial : MonoBehaviour
{
	public int levelWhenUnlocked;
	public Selectable button;
	public List<Image> imagesToGrey;
	
	// Use this for initialization
	void Start ()
	{
	  if (Mediators.Tutorial.TutorialMediator.SkipTutorial == true)
	  {
	    return;
	  }

	  // With levelWhenUnlocked 3, the lock holds while fewer than 2 levels are complete.
	  if (Mediators.ProgressionMediator.GetCompletedLevels() < levelWhenUnlocked - 1)
		{
			button.interactable = false;
			for (int i = 0; i < imagesToGrey.Count; i++)
			{
				imagesToGrey[i].color = new Color(0.6f, 0.6f, 0.6f, 1f);
			}
		}
	}
}
