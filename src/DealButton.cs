/*
 * Hides the timer label when the button starts and opens the global store popup whenever the
 * button is tapped.
 */
using UnityEngine;
using UnityEngine.UI;
using LANTAVAN.EventSystem;
using UserInterface.System;

public class DealButton : MonoBehaviour
{
	[SerializeField] private Text  _timerText;

	private GroupedProduct _deal;

	// Use this for initialization
	void Start ()
	{
	    _timerText.gameObject.SetActive(false);
	}

	public void OnTap()
	{
        PopupMachine.Spawn(new GlobalStorePopup());
	}
}
