/*
 * Closes the tip, and hides an optional object, on the first resolution change reported after
 * Start, treating that change as a device rotation.
 */
using LANTAVAN;
using UserInterface;
using UserInterface.System;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.States;

public class CloseTipOnRotate : MonoBehaviour
{
	public TipControl control;
	public GameObject deactivateOnRotate;
	
	/// <summary>
	/// True while subscribed, so the handler is removed only once, by either the change handler or
	/// OnDestroy.
	/// </summary>
	private bool waiting;
	
	void Start()
	{
		ResolutionDetector.ResolutionChanged += OnResolutionChanged;	
		waiting = true;
	}
	
	private void OnResolutionChanged(IntVector2 newres, bool isportrait)
	{
		if(waiting) 
		{
			ResolutionDetector.ResolutionChanged -= OnResolutionChanged;	
			waiting = false;
		}
		
		// The object is optional; an unassigned field is skipped.
		if(deactivateOnRotate) deactivateOnRotate.SetActive(false);
		control.Close();
	}
	
	private void OnDestroy()
	{
		if(waiting) 
		{
			ResolutionDetector.ResolutionChanged -= OnResolutionChanged;	
			waiting = false;
		}
	}
}
