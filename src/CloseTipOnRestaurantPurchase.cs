/*
 * Listens for restaurant updates from Start and closes the tip on the first one flagged as a
 * purchase, ignoring all others; the handler is removed on that close or on destroy.
 */
using LANTAVAN;
using UserInterface;
using UserInterface.Popups;
using UserInterface.System;
using UnityEngine;
using UserInterface.States;


public class CloseTipOnRestaurantPurchase : MonoBehaviour
{
	public TipControl control;

	void Start()
	{
		RestaurantEditor.OnRestaurantUpdated += OnRestaurantUpdated;
	}

	private void OnRestaurantUpdated(RestaurantBuilding.RestaurantData data, bool fromPurchase, RestaurantProduct product)
	{
		if(fromPurchase)
		{
			RestaurantEditor.OnRestaurantUpdated -= OnRestaurantUpdated;
			
			control.Close();
		}
	}

	void OnDestroy()
	{
		RestaurantEditor.OnRestaurantUpdated -= OnRestaurantUpdated;
	}
}
