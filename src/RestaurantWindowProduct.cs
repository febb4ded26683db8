/// <summary>
/// Restaurant window product.
/// This is spanned by the restaurant product 
/// </summary>

using System.Collections.Generic;
using LANTAVAN;
using LANTAVAN.AssetLibrary;
using LANTAVAN.Utilities;
using LANTAVAN.Localization;
using UserInterface.States;
using UnityEngine;
using Purchasing;

public class RestaurantWindowProduct : RestaurantProduct
{

	private string[] windowIds;

    public RestaurantWindowProduct(string id, Dictionary<Currency, int> prices, int tier, string countryCode, string[] windowIds = null, int value = -1) : base(id, prices, tier, countryCode, value)
    {
		this.windowIds = windowIds;
    }
    
    /// <summary>
    /// This spawns the windows. As windows have varying depths depending on the theme, the windows can't match off a specific point
    /// We solve this by using a windows array, which is an array of window ids that the themeproduct will reference for things like the window depth
    /// and this array is then populated using a json.
    /// </summary>
    /// <param name="chunk">The current chunk that this is being built towards</param>
    /// <param name="restState">Reference to the current state being built</param>
    /// <param name="product">Reference to the themeproduct</param>
    /// <returns>Returns an instance of the spawned object</returns>
    public override GameObject Spawn(RestaurantChunk chunkObj, int chunk, RestaurantBuilding.RestaurantData restState, RestaurantProduct product = null)
    {
        GameObject obj = null;
		if(chunk == 0)
		{
			// Chunk 0 never gets a window but resets the cycle, so every build starts at the first
			// window id.
			_windowIndex = 0;
			return null;
		}

		RestaurantThemeProduct themeProduct = product as RestaurantThemeProduct;
		int backWallDepth = 0;
		// A theme whose Id contains ".t3" leaves out windows in its last two chunks, to match the
		// missing back walls of tier 3 shells.
		if(themeProduct.Id.Contains(".t3"))
		{
			backWallDepth = 2;
		}

		// A chunk past the end of the restaurant still gets a window.
		if(chunk < restState.size - backWallDepth || chunk >= restState.size)
        {
			if(windowIds != null)
			{
				// Window ids are used in turn across the chunks and wrap around; with three ids,
				// chunks 1 to 4 use ids 0, 1, 2, 0.
				obj = Object.Instantiate(AssetLibraryAssistant.Load<GameObject>(windowIds[_windowIndex]), Vector3.zero, Quaternion.identity) as GameObject;
				SetWindowIndex();
			}
			else
			{
				obj = Object.Instantiate(AssetLibraryAssistant.Load<GameObject>(Id + "_window"), Vector3.zero, Quaternion.identity) as GameObject;
			}
        }
        
        return obj;
    }

	public override string GetJsonCategoryData()
	{
		return FileIO.SerializeToString(windowIds);
	}

	public override Color GetSilhouette()
	{
		Color c = base.GetSilhouette();
		c.a = .9f;
		return c;
	}

	/// <summary>
	/// This state is kept on the product instance, so spawning two restaurants at once would share
	/// one cycle.
	/// </summary>
	private int _windowIndex = 0;
	/// <summary>
	/// Sets the window index.
	/// </summary>
	private void SetWindowIndex()
	{
		_windowIndex++;
		// windowIds must not be empty, or the index would be past the end of the array.
		if(_windowIndex == windowIds.Length)
		{
			_windowIndex = 0;
		}
	}

	public override bool OnDisplay()
	{
		if(RestaurantControl.Restaurant == null)
		{
			return false;
		}
		
		return RestaurantControl.Restaurant.Windows == this;
	}
}
