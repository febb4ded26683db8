/*
 * A lights product that spawns its "_light" prefab on every chunk but 0, plus a "_wallLight"
 * prefab when the prefab's RestaurantLightInformation asks for one. Each spawn copies that
 * component's colours into lightColor and ambientColor, so after a build they hold the values of
 * the last chunk spawned.
 */
using UnityEngine;
using RestaurantBuilding;

public class RestaurantLightProduct : RestaurantProduct{

	public string[] lightIds;
	public Color lightColor;
	public Color ambientColor;
	public RestaurantLightProduct(string id, System.Collections.Generic.Dictionary<Purchasing.Currency, int> prices, int tier, string countryCode, int value = -1) : base(id, prices, tier, countryCode, value)
	{
	}
	
    public override GameObject Spawn(RestaurantChunk chunkObj, int chunk, RestaurantData restState, RestaurantProduct product = null)
    {
        bool showLight = false;
        RestaurantThemeProduct themeProduct = product as RestaurantThemeProduct;
        if (chunk == 0) return null;
        // On the last chunk, a non-empty feature whose ShowLight is false sets the flag here, and
        // that flag makes the spawned light inactive.
        if (chunk == restState.size-1)
        {
            RestaurantFeatureProduct feature = restState.Feature as RestaurantFeatureProduct;
            if (!feature.Id.Contains("empty") && feature.ShowLight == false)
            {
                showLight = true;
            }
        }
        GameObject obj = Object.Instantiate(LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>(Id+"_light"), Vector3.zero, Quaternion.identity) as GameObject;
        if (showLight)
        {
            obj.SetActive(false);
        }
        RestaurantLightInformation lightInformation = obj.GetComponent<RestaurantLightInformation>();
        lightColor = lightInformation.lightColor;
        ambientColor = lightInformation.ambientColor;
        // If the light has a wall attachment then spawn it and set the info of that into the chunk spot so it can easily be referenced if player customising individual cubes.
        if (lightInformation.hasWallLight)
        {
            // Needs product to be the theme. With a theme id containing ".t3" and size 5, chunks 4
            // and 6 get no wall light; any other theme gets one on every spawned chunk.
            if (!themeProduct.Id.Contains(".t3") || (chunk != restState.size - 1 && chunk != (restState.size - 1) + 2))
            {
                GameObject wallLightObj = Object.Instantiate(LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>(Id + "_wallLight"), Vector3.zero, Quaternion.identity) as GameObject;
                PositionObject(wallLightObj, chunkObj.middleWallLightSpawn, false);
                chunkObj.middleWallLightObject = wallLightObj;
            }
        }
        return obj;
    }

    public override bool OnDisplay()
    {
        if(UserInterface.States.RestaurantControl.Restaurant == null) return false;
        return (UserInterface.States.RestaurantControl.Restaurant.Lights == this);
     }
}
