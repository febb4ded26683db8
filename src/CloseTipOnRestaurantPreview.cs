/*
 * Closes the tip the first time any restaurant product is previewed, then unsubscribes so later
 * previews do nothing; OnDestroy removes the handler if no preview came.
 */
using LANTAVAN;
using UserInterface;
using UserInterface.Popups;
using UserInterface.System;
using UnityEngine;
using UserInterface.States;


public class CloseTipOnRestaurantPreview : MonoBehaviour
{
	public TipControl control;

	void Start()
	{	
		RestaurantEditor.OnRestaurantPreviewed += OnRestaurantPreviewed;	
	}
	
	void OnDestroy()
	{
		RestaurantEditor.OnRestaurantPreviewed -= OnRestaurantPreviewed;
	}

	private void OnRestaurantPreviewed(RestaurantProduct obj)
	{
		RestaurantEditor.OnRestaurantPreviewed -= OnRestaurantPreviewed;
		
		control.Close();	
	}
}
