/*
 * Converts between the restaurant layout used by the game, which holds product objects, and the
 * user's saved game state, which keeps only product ids and a size. Save turns products into ids
 * and marks the game state changed. Load and ConstructData turn ids back into products through the
 * purchasing product list.
 */
using System;          
using System.Collections.Generic;  
using static LANTAVAN.Server.Core.LocalData.GameState;
using UnityEngine;

namespace LANTAVAN.Server
{
	public static class RestaurantStateAssistant 
	{		
		/// <summary>
		/// Reads through on every access, so it reflects the current user's game state rather than
		/// a cached copy.
		/// </summary>
		private static Restaurant Restaurant
		{
			get{ return UserAssistant.User.GameState.RestaurantData; }
		}
		
		public static void Save(RestaurantBuilding.RestaurantData newData, Action callback)
		{
			Restaurant.Configuration = Convert(newData);
			Restaurant.Size = newData.size;
			// Marks the game state as changed once both fields are written; Value is not written
			// here.
			UserAssistant.User.GameState.NewChanges();
			if (callback != null)
			{
				callback();
			}
		}

		public static RestaurantBuilding.RestaurantData Load()
		{
			return Convert(UserAssistant.User.GameState.RestaurantData);
		}

		private static List<string> Convert(RestaurantBuilding.RestaurantData restaurantData)
		{
			List<string> restaurantString = new List<string>();
			for(int i=0; i<restaurantData.activeProducts.Count; i++) 
			{
				restaurantString.Add(restaurantData.activeProducts[i].Id);
			}
			return restaurantString;
		}

		private static RestaurantBuilding.RestaurantData Convert(Restaurant restaurant)
		{
			return ConstructData(restaurant.Configuration, restaurant.Size, restaurant.Value);
		}
				
		public static RestaurantBuilding.RestaurantData ConstructData(List<string> ids, int size, int value)
		{
			List<RestaurantProduct> products = new List<RestaurantProduct>();
			for(int i=0; i<ids.Count; i++) 
			{
				string id = ids[i];
				// One lookup per id, so the products list keeps the order and count of the ids.
				RestaurantProduct product = Purchasing.ProductList.GetProduct<RestaurantProduct>(id);
				products.Add(product);
			}

			RestaurantBuilding.RestaurantData data = new RestaurantBuilding.RestaurantData(products, size, value);
			return data;
		}

		public static int RestaurantSize()
		{
			// Returns 0 when the user has no restaurant data yet.
			if (Restaurant == null) 
			{
				return 0;
			}	
			return Restaurant.Size;
		}

	}
}
