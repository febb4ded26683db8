/// <summary>
/// Restaurant table product.
/// This is spanned by the restaurant product 
/// </summary>

using System.Collections.Generic;
using LANTAVAN;
using LANTAVAN.AssetLibrary;
using LANTAVAN.Utilities;
using Mediators;
using UserInterface.States;
using UnityEngine;

public class RestaurantTableProduct : RestaurantProduct
{
	public RestaurantTableProduct(string id, Dictionary<Purchasing.Currency, int> prices, int tier, string countryCode, int value = -1) : base(id, prices, tier, countryCode, value) {}

    /// <summary>
    /// Spawns a table at the specified chunk
    /// </summary>
    /// <param name="chunkObj">Reference to the chunk that the object will be positioned at</param>
    /// <param name="chunk">The current chunk that this is being built towards</param>
    /// <param name="restState">Reference to the current state being built</param>
    /// <param name="product">Reference to the product that is being used. </param>
    /// <returns>Returns an instance of the spawned object</returns>
    public override GameObject Spawn(RestaurantChunk chunkObj, int chunk, RestaurantBuilding.RestaurantData restState, RestaurantProduct product = null)
    {
		RestaurantThemeProduct themeProduct = product as RestaurantThemeProduct;
		
        // We dont spawn the tables at the following points
        if(chunk == 0 || (chunk == restState.size - 1 && !restState.Feature.IsEmpty()) )
	    {
	        return null;
	    }

		GameObject table = Object.Instantiate(AssetLibraryAssistant.Load<GameObject>(Id + "_table"), Vector3.zero, Quaternion.identity) as GameObject;
		if(table != null)
		{
			RestaurantComponentExtras rce = table.GetComponent<RestaurantComponentExtras>();
			if(rce != null)
			{
				// This needs a theme product, because the place setting is loaded from the theme's
				// Id.
				GameObject setting = Object.Instantiate(AssetLibraryAssistant.Load<GameObject>(themeProduct.Id + "_setting"),Vector3.zero,Quaternion.identity) as GameObject;
				setting.SetActive(false);
				PositionObject(setting,rce.tableFeature);
				
				// Monthly special items
				int monthlyFoodIndex = Mathf.FloorToInt(ProgressionMediator.GetCompletedLevels() / LANTAVAN.Server.Constants.LEVELS_PER_REGION);  
				if(!AssetLibraryAssistant.AssetExists("Food_Information_" + monthlyFoodIndex.ToString()))
				{
					monthlyFoodIndex = 0;
				}
				string[] foodList = AssetLibraryAssistant.Load<GameObject>("Food_Information_" + monthlyFoodIndex.ToString()).GetComponent<FoodItemInformation>().foodIds;
				if(foodList.Length > 0)
				{
					// Table food spawning
					int tableFoodId = RestaurantBuilder.Instance.ReturnTableSettingId(chunk); 
					if(tableFoodId != -1)
					{
						setting.SetActive(false);
						GameObject tableFood = Object.Instantiate(AssetLibraryAssistant.Load<GameObject>(foodList[tableFoodId]),Vector3.zero,Quaternion.identity) as GameObject;
						PositionObject(tableFood,rce.tableFoodPosition);
						rce.tableFoodPosition.gameObject.SetActive(false);
					}
					else
					{
						setting.SetActive(true);
					}
				}
			}
			
			// The seats are registered only when the table has a RestaurantComponentExtras.
			if(rce != null)
			{
				PatronPlacement.Instance.AddPatronPosition(rce.leftSeat, rce);
				PatronPlacement.Instance.AddPatronPosition(rce.rightSeat, rce);
			}
		}
    	        
        return table;
    }

	public override bool OnDisplay()
	{
		if(RestaurantControl.Restaurant == null)
		{
			return false;
		}
		
		// Checks identity against the table in the current restaurant, not equality of Id.
		return RestaurantControl.Restaurant.Tables == this;
	}

	public override bool IsEmpty()
	{
		return Id.Contains("empty");
	}
}
