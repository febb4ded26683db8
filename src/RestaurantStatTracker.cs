using LANTAVAN;
using UnityEngine;

public class RestaurantStatTracker
{
    public RestaurantStatTracker()
    {

    }

    /// <summary>
    /// The total is the sum of Value over the active products; duplicates are counted each time
    /// they appear.
    /// </summary>
    public static int CalculateRestaurantValue(RestaurantBuilding.RestaurantData restaurantState)
    {
        int totalCost = 0;
		for(int i = 0; i < restaurantState.activeProducts.Count; i++)
		{
			totalCost += restaurantState.activeProducts[i].Value;
		}

        return totalCost;
    }

    /// <summary>
    /// Compare's the given users restaurant with a given friends restaurant
    /// </summary>
    /// <param name="userState"></param>
    /// <param name="friendState"></param>
    public static void CompareRestaurantStats(RestaurantBuilding.RestaurantData userState, RestaurantBuilding.RestaurantData friendState)
    {
    }
}
