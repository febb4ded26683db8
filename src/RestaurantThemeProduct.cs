/// <summary>
/// Restaurant shell product.
/// </summary>

using System.Collections.Generic;
using LANTAVAN;
using LANTAVAN.AssetLibrary;
using LANTAVAN.Utilities;
using LANTAVAN.Localization;
using UserInterface.States;
using UnityEngine;
using Purchasing;

/// <summary>
/// Builds a restaurant shell, chunk by chunk, from assets named by the product Id plus a suffix.
/// </summary>
public class RestaurantThemeProduct : RestaurantProduct
{

	/// <summary>
	/// Asset-name suffixes for the alcove variant. BuildAlcove reads indices 0 to 4: back wall,
	/// entry, end, roof and base. It is null unless it is passed in, and BuildAlcove needs at least
	/// five entries.
	/// </summary>
	private string[] alcoveStrings;

	public RestaurantThemeProduct (string id, Dictionary<Currency, int> prices, int tier, string countryCode, string[] alcoveStrings = null, int value = -1) : base(id, prices, tier, countryCode, value)
	{
		this.alcoveStrings = alcoveStrings;
	}
	
    /// <summary>
    /// Builds the shell
    /// </summary>
    /// <param name="chunkObj">Reference to the chunk that the object will be positioned at</param>
    /// <param name="chunk">The current chunk that this is being built towards</param>
    /// <param name="restState">Reference to the current state being built</param>
    /// <param name="product">should always be null as this is the theme product</param>
    /// <returns>Returns an instance of the spawned object</returns>
    public override GameObject Spawn(RestaurantChunk chunkObj, int chunk, RestaurantBuilding.RestaurantData restState, RestaurantProduct product = null)
    {
		// The base prefab must carry a ShellSpawnHelper. Its anchor points position every other
		// piece of this chunk.
		GameObject obj = Object.Instantiate(AssetLibraryAssistant.Load<GameObject>(Id + "_shellBase"), Vector3.zero, Quaternion.identity) as GameObject;

		ShellSpawnHelper sh = obj.GetComponent<ShellSpawnHelper>();

		// Copies the shell's anchor positions, and the wall light rotation, onto the chunk's spawn
		// transforms. Anything later placed at those transforms then follows this shell's layout.
		chunkObj.middleWallSpawn.localPosition = sh.backWallPoint.localPosition;
		chunkObj.middleWallLightSpawn.localPosition = sh.wallLightPoint.localPosition;
		chunkObj.middleWallLightSpawn.localEulerAngles = sh.wallLightPoint.localEulerAngles;
		chunkObj.backFloorSpawn.localPosition = sh.backgroundObjectsPoint.localPosition;

		GameObject roof = Object.Instantiate(AssetLibraryAssistant.Load<GameObject>(Id + "_ceiling"), Vector3.zero, Quaternion.identity) as GameObject;
		PositionObject(roof,sh.roofTransform);

		int backWallDepth = 0;
		// Tier 3 shells leave out the back wall on the last two chunks. With size 6, back walls go
		// on chunks 1–3 for tier 3 and on chunks 1–5 otherwise.
		if(Tier == 3)
		{
			backWallDepth = 2;
		}

		if(chunk < restState.size - backWallDepth && chunk > 0)
		{
			GameObject backWall = Object.Instantiate(AssetLibraryAssistant.Load<GameObject>(Id + "_wall"),Vector3.zero,Quaternion.identity) as GameObject;
			PositionObject(backWall,sh.backWallTransform);
		}
		// Chunk 0 gets the front house and the entry piece instead of a back wall. The last chunk
		// gets the end piece on the right. With size 1, chunk 0 gets both.
		if(chunk == 0)
		{
			GameObject frontHouse = Object.Instantiate(AssetLibraryAssistant.Load<GameObject>(Id + "_frontHouse"), Vector3.zero, Quaternion.identity) as GameObject;
			PositionObject(frontHouse,sh.middleFloorTransform);

			GameObject roofEntry = Object.Instantiate(AssetLibraryAssistant.Load<GameObject>(Id + "_wallEntry"), Vector3.zero, Quaternion.identity) as GameObject;
			PositionObject(roofEntry,sh.leftWallTransform);
		}
		if(chunk == restState.size - 1)
		{
			GameObject roofEnd = Object.Instantiate(AssetLibraryAssistant.Load<GameObject>(Id + "_wallEnd"), Vector3.zero, Quaternion.identity) as GameObject;
			PositionObject(roofEnd,sh.rightWallTransform);
		}
        return obj;
    }

	public override string GetJsonCategoryData()
	{
		return FileIO.SerializeToString(alcoveStrings);
	}

	/// <summary>
	/// Builds the alcove.
	/// </summary>
	/// <returns>The alcove.</returns>
	/// <param name="chunk">Chunk.</param>
    public GameObject BuildAlcove(RestaurantChunk chunkObj, int chunk)
    {
		GameObject obj = Object.Instantiate(AssetLibraryAssistant.Load<GameObject>(Id + alcoveStrings[4]), Vector3.zero, Quaternion.identity) as GameObject;

		ShellSpawnHelper sh = obj.GetComponent<ShellSpawnHelper>();


		// Unlike Spawn, the alcove positions are passed through the chunk's ReturnAlcoveDepths
		// instead of being copied directly, and the wall light rotation is not copied.
		chunkObj.middleWallSpawn.localPosition = chunkObj.ReturnAlcoveDepths(sh.backWallPoint, true);

		chunkObj.middleWallLightSpawn.localPosition = chunkObj.ReturnAlcoveDepths(sh.wallLightPoint, true);
		chunkObj.backFloorSpawn.localPosition = chunkObj.ReturnAlcoveDepths(sh.backgroundObjectsPoint, true);

		GameObject backWall = Object.Instantiate(AssetLibraryAssistant.Load<GameObject>(Id + alcoveStrings[0]),Vector3.zero,Quaternion.identity) as GameObject;
		PositionObject(backWall,sh.alcoveBackWall);

		GameObject roof = Object.Instantiate(AssetLibraryAssistant.Load<GameObject>(Id + alcoveStrings[3]), Vector3.zero, Quaternion.identity) as GameObject;
		PositionObject(roof,sh.roofTransform);

		// This is reversed from Spawn: chunk 0 takes the end piece on the right wall, and chunk 1
		// takes the entry piece on the left wall.
		if(chunk == 0)
		{
			GameObject roofEnd = Object.Instantiate(AssetLibraryAssistant.Load<GameObject>(Id + alcoveStrings[2]), Vector3.zero, Quaternion.identity) as GameObject;
			PositionObject(roofEnd,sh.rightWallTransform);
		}
		if(chunk == 1)
		{
			GameObject roofEntry = Object.Instantiate(AssetLibraryAssistant.Load<GameObject>(Id + alcoveStrings[1]), Vector3.zero, Quaternion.identity) as GameObject;
			PositionObject(roofEntry, sh.leftWallTransform);
		}
		
        return obj;
    }

    public override Color GetSilhouette()
    {
        Color c = base.GetSilhouette();
        // Themes use alpha 0.75 on the shared base colour. Windows use 0.9.
        c.a = .75f;
        return c;
    }
    
    /// <summary>
    /// Finds the highest purchased theme tier and applies the purchase of this theme
    /// </summary>
	public override void Apply()
	{	
		List<RestaurantCategory> catergories = ProductList.RestaurantCatergories;
		int oldTier = 0;
		// Scans only the category named "Theme" and tracks the highest tier among its purchased
		// products.
		for(int i = 0; i < catergories.Count; i++)
		{
			if(catergories[i].name == "Theme")
			{
				List<RestaurantProduct> products = catergories[i].products;
				for(int j = 0; j < products.Count; j++)
				{
					if(!products[j].IsPurchased())
					{
						continue;
					}

					if(products[j].Tier > oldTier)
					{
						oldTier = products[j].Tier;
					}
				}
			}
		}
		// The base Apply records the purchase and registers this product with the tier mediator.
		base.Apply();
	}

	public override bool OnDisplay()
	{
		if(RestaurantControl.Restaurant == null)
		{
			return false;
		}
		
		// This is a reference comparison, so it is true only when this exact instance is the
		// restaurant's current theme.
		return RestaurantControl.Restaurant.Theme == this;
	}

}
