/*
 * Supplies the background slot of a restaurant, spawned chunk by chunk. Chunk 0 gets nothing and
 * resets a cursor. Each later chunk gets the next prefab from objectIds, wrapping round, or a
 * single "_prop" prefab when no list is set. The product is hidden when its id is in a fixed set,
 * unless it is a celeb product. It counts as on display when the current restaurant's background
 * has the same id.
 */
using UnityEngine;
using RestaurantBuilding;

public class RestaurantBackgroundProduct : RestaurantProduct
{
    private static System.Collections.Generic.HashSet<string> _itemsToHide = new System.Collections.Generic.HashSet<string>() {
        "hb.r.prp.md.t1.a"
    };

    public RestaurantBackgroundProduct(string id, System.Collections.Generic.Dictionary<Purchasing.Currency, int> prices, int tier, string countryCode, string[] objectIds = null, int value = -1) : base(id, prices, tier, countryCode, value)
    {
        this.objectIds = objectIds;
    }

    string[] objectIds;
    /// <summary>
    /// Cursor into objectIds that only restarts at chunk 0, so the round-robin assumes chunk 0 is
    /// spawned first; with three ids, chunks 1 to 4 get ids 0, 1, 2, 0.
    /// </summary>
    int _objectsIndex;

    public override GameObject Spawn(RestaurantChunk chunkObj, int chunk, RestaurantData restState, RestaurantProduct product = null)
    {
        if (chunk == 0)
        {
            _objectsIndex = 0;
            return null;
        }

        GameObject obj = null;

        if(objectIds != null)
        {
            obj = Object.Instantiate(LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>(objectIds[_objectsIndex]), Vector3.zero, Quaternion.identity) as GameObject;
            SetLightIndex();
        }
        else if(!IsEmpty())
        {
            obj = Object.Instantiate(LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>(Id + "_prop"), Vector3.zero, Quaternion.identity) as GameObject;
        }
        return obj;
    }

    public override bool OnDisplay()
    {
        if(UserInterface.States.RestaurantControl.Restaurant == null) return false;
        return (UserInterface.States.RestaurantControl.Restaurant.Background.Id == Id);
    }

    public override string GetJsonCategoryData()
    {
        return LANTAVAN.Utilities.FileIO.SerializeToString(objectIds);
    }

    public override bool IsEmpty()
    {
        return Id.Contains("empty");
    }

    protected override bool IsVisible()
    {
        return base.IsVisible() && !(_itemsToHide.Contains(Id) && !(IsCelebProduct()));
    }

    void SetLightIndex()
    {
        _objectsIndex++;
        if (_objectsIndex == objectIds.Length)
        {
            _objectsIndex = 0;
        }
    }
}
