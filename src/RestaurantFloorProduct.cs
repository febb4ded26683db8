/*
 * A floor product that spawns its "_floor" prefab for every chunk except alcove chunks, and shows
 * a slightly translucent silhouette.
 */
using UnityEngine;
using RestaurantBuilding;

public class RestaurantFloorProduct : RestaurantProduct
{
    public string floorId;
    public RestaurantFloorProduct(string id, System.Collections.Generic.Dictionary<Purchasing.Currency, int> prices, int tier, string countryCode, int value = -1) : base(id, prices, tier, countryCode, value)
    {
    }

    public override GameObject Spawn(RestaurantChunk chunkObj, int chunk, RestaurantData restState, RestaurantProduct product = null)
    {
        if (chunkObj.isAlcove) return null;
        GameObject obj = Object.Instantiate(LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>(Id + "_floor"), Vector3.zero, Quaternion.identity) as GameObject;
        return obj;
    }

    public override bool OnDisplay()
    {
        if(UserInterface.States.RestaurantControl.Restaurant == null) return false;
        // Compared by reference, so only this very instance counts as on display.
        return (UserInterface.States.RestaurantControl.Restaurant.Floor == this);
    }

    /// <summary>
    /// Only the alpha of the base silhouette is replaced; the colour channels stay as the base
    /// returns them.
    /// </summary>
    public override Color GetSilhouette()
    {
        Color returnColor = base.GetSilhouette();
        returnColor.a = 0.85f;
        return returnColor;
    }
}
