/*
 * Closes the tip on the first restaurant update whose purchase flag matches closeOnPurchase, then
 * stops listening; OnDestroy removes the handler if no update ever matched.
 */
using LANTAVAN;
using UserInterface;
using UserInterface.Popups;
using UserInterface.System;
using UnityEngine;
using UserInterface.States;


public class CloseTipOnRestaurantChange : MonoBehaviour
{
	public TipControl control;
	public bool closeOnPurchase;

	void Start()
	{
		RestaurantEditor.OnRestaurantUpdated += OnRestaurantUpdated;
	}

	void OnDestroy()
	{
		RestaurantEditor.OnRestaurantUpdated -= OnRestaurantUpdated;
	}
	
	private void OnRestaurantUpdated(RestaurantBuilding.RestaurantData data, bool fromPurchase, RestaurantProduct product)
	{
		// This is the same as closeOnPurchase == fromPurchase: with closeOnPurchase false, a
		// purchase update is ignored and a non-purchase update closes the tip.
		bool meets = (closeOnPurchase && fromPurchase || !closeOnPurchase && !fromPurchase);
		
		if(meets)
		{
			RestaurantEditor.OnRestaurantUpdated -= OnRestaurantUpdated;
			
			control.Close();
		}
	}	
}
