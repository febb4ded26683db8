using System.Collections;
using System.Collections.Generic;
using LANTAVAN;
using UserInterface;
using UserInterface.Popups;
using UserInterface.System;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.States;

/// <summary>
/// Closes the given tip shortly after this object starts.
/// </summary>
public class BlockThenSpawn : MonoBehaviour
{
	public TipControl popup;
	
	void Start()
	{
		StartCoroutine(Wait());
	}
	
	IEnumerator Wait()
	{
		// The 0.6 s delay gives the model time to load before the tip goes away.
		yield return new WaitForSeconds(0.6f); // wait for the model to load in before closing popup.
		
		popup.Close();
	}
}
