/*
 * A foreground product spawned chunk by chunk in the same way as the background. Chunk 0 returns
 * nothing and resets the cursor. Later chunks cycle through objectIds, or, without a list, spawn
 * one "_prop" prefab unless the id marks it empty.
 */
using UnityEngine;
using RestaurantBuilding;

public class RestaurantForegroundProduct : RestaurantProduct
{
    public string[] objectIds;
    int _objectsIndex;
    public RestaurantForegroundProduct(string id, string name, System.Collections.Generic.Dictionary<Purchasing.Currency, int> prices, int tier, string countryCode, string[] objectIds = null, int value = -1) : base(id, prices, tier, countryCode, value)
    {
        this.objectIds = objectIds;
    }

    public override GameObject Spawn(RestaurantChunk chunkObj, int chunk, RestaurantData restState, RestaurantProduct product = null)
    {
        if (chunk == 0)
        {
            _objectsIndex = 0;
            return null;
        }

        GameObject obj = null;

        if (objectIds != null)
        {
            obj = Object.Instantiate(LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>(objectIds[_objectsIndex]), Vector3.zero, Quaternion.identity) as GameObject;
            SetLightIndex();
        }
        else if (!IsEmpty())
        {
            obj = Object.Instantiate(LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>(Id + "_prop"), Vector3.zero, Quaternion.identity) as GameObject;
        }

        return obj;
    }

    public override bool IsEmpty()
    {
        return Id.Contains("empty");
    }

    void SetLightIndex()
    {
        _objectsIndex++;
        // Wraps the cursor, so with two ids chunks 1, 2 and 3 get ids 0, 1 and 0.
        if (_objectsIndex == objectIds.Length)
        {
            _objectsIndex = 0;
        }
    }

    public override bool OnDisplay()
    {
        if (UserInterface.States.RestaurantControl.Restaurant == null) return false;
        // Matched by id, not reference, so any instance with the same id counts as on display.
        return (UserInterface.States.RestaurantControl.Restaurant.Foreground.Id == Id);
    }
}
