/*
 * Builds the restaurant as a row of RestaurantChunk copies spaced 2 units apart on x and fills
 * each chunk's spawn points with objects spawned from the products in a RestaurantData.
 * BuildRestaurant first makes sure each active product's bundle exists, downloading missing ones
 * one after another, then sets the size from the highest theme tier, wipes the old holder, creates
 * chunks and runs the Build steps in a fixed order before updating CameraDrag's bounds. Awake sets
 * the static Instance that CameraDrag reads the displayed size from. Per-chunk table food choices
 * are cached so rebuilds keep them, and single-item edits go through the editor behind a loading
 * overlay.
 */
using UnityEngine;

using System.Collections;
using System;
using System.Collections.Generic;
using UserInterface.States;

public class RestaurantBuilder : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null before that and the last Awake to run wins.
    /// </summary>
    public static RestaurantBuilder Instance;

    /// <summary>
    /// Template cloned once per restaurant slot.
    /// </summary>
    public RestaurantChunk chunk;
    [NonSerialized]
    public List<RestaurantChunk> restaurant = new List<RestaurantChunk>();
    [NonSerialized]
    private GameObject restaurantHolder;

    public RestaurantEditor editor;

    public CameraDrag cameraControl;

    public RestaurantControl restaurantControl;

    /// <summary>
    /// Written by SetRestaurantSize and read by CameraDrag; it counts the base chunks plus one for
    /// a feature, not the two extra alcove chunks BuildTheme adds.
    /// </summary>
    int _displayedSize;

    /// <summary>
    /// Set by RevertRestaurant so bounds are recomputed once the asynchronous build completes;
    /// cleared on success or failure.
    /// </summary>
    bool _boundsAfterBuildPending;

    /// <summary>
    /// One entry per chunk index, where -1 means no food; it only grows, so an index keeps its
    /// choice across rebuilds.
    /// </summary>
    List<int> _tableFoodCache = new List<int>();

    private void Awake()
    {
        Instance = this;
        editor.InitialiseEditor(this);
    }

    public int GetCurrentDisplaySize()
    {
        return _displayedSize;
    }

    /// <summary>
    /// Uses _displayedSize; setMinPos and setMaxPos choose where the camera ends, as in
    /// CameraDrag.SetCameraBounds.
    /// </summary>
    public void SetCameraBounds(int size, bool setMinPos = false, bool setMaxPos = false)
    {
        cameraControl.SetCameraBounds(_displayedSize,setMinPos, setMaxPos);
    }

    public void WipeRestaurant()
    {
        if (restaurant.Count > 0)
        {
            // Destroying the holder also removes every chunk and spawned item parented under it.
            Destroy(restaurantHolder);
            restaurant = new List<RestaurantChunk>();
        }
    }

    public RestaurantBuilding.RestaurantData GetUserData()
    {
        RestaurantBuilding.RestaurantData restaurantState = LANTAVAN.Server.RestaurantStateAssistant.Load();

        return restaurantState;
    }

    private static Dictionary<string, int> wt;

    /// <summary>
    /// Names containing "empty" report success without downloading. Others are queued as manual
    /// triggers and downloaded if needed, with the download screen shown, and the callback reports
    /// whether the bundle exists afterwards. The callback must be non-null here.
    /// </summary>
    private void DownloadAsset(string name, Action<bool> callback)
    {
        //--> Force download for JIT on current restaurant
        if(!name.Contains("empty"))
        {
            Debug.Log("RestaurantBuilder - DownloadAsset: Asset not in AssetLibrary. Attempting to download: " + name);

            LANTAVAN.AssetLibrary.AssetTrigger.ManualTriggers.Add(name);

            if (LANTAVAN.AssetLibrary.AssetLibraryAssistant.IsDownloadRequired())
            {
                RestaurantDownload.Show(true);
                LANTAVAN.AssetLibrary.AssetLibraryAssistant.Download(() =>
                {
                    callback(LANTAVAN.AssetLibrary.AssetLibraryAssistant.BundleExists(name));
                });
            }
            else
                callback(LANTAVAN.AssetLibrary.AssetLibraryAssistant.BundleExists(name));
        }
        else
        {
            callback(true);
        }
    }

    /// <summary>
    /// The callback is optional here, unlike in DownloadAsset.
    /// </summary>
    public void VerifyValidAsset(string name, Action<bool> callback)
    {
        if (!LANTAVAN.AssetLibrary.AssetLibraryAssistant.BundleExists(name))
        {
            DownloadAsset(name, (b) =>
            {
                if (callback != null)
                    callback(b);
            });
        }
        else
        {
            if (callback != null)
                callback(true);
        }
    }

    public void VerifyValidAsset(RestaurantProduct product, Action<bool> callback)
    {
        VerifyValidAsset(product.Id, callback);
    }

    /// <summary>
    /// Collects the ids of active products whose bundles are missing. If there are none, the
    /// callback runs at once in this call; otherwise they are checked one by one.
    /// </summary>
    public void VerifyValidAssets(RestaurantBuilding.RestaurantData data, Action<bool> callback)
    {
        List<string> assetsToVerify = new List<string>();

        for (int i = 0; i < data.activeProducts.Count; i++) {

            if(!LANTAVAN.AssetLibrary.AssetLibraryAssistant.BundleExists(data.activeProducts[i].Id))
                assetsToVerify.Add(data.activeProducts[i].Id);
        }

        if (assetsToVerify.Count == 0) {

            if (callback != null)
                callback(true);
            return;
        }

        AsyncRecursiveAssetVerify(assetsToVerify, 0, callback);
    }

    /// <summary>
    /// Each next index starts only inside the previous callback, so downloads never overlap. It
    /// stops with false at the first failure and reports true after the last; e.g. with 3 ids,
    /// index 2 sees Count 3 &lt;= 3. The list must be non-empty, which VerifyValidAssets ensures.
    /// </summary>
    private void AsyncRecursiveAssetVerify(List<string> missing, int index, Action<bool> callback)
    {
        VerifyValidAsset(missing[index], (b) =>
        {
            if(!b)
            {
                if (callback != null)
                    callback(false);

                return;
            }

            if (missing.Count <= index + 1)
            {
                if (callback != null)
                    callback(true);

                return;
            }

            AsyncRecursiveAssetVerify(missing, index + 1, callback);
        });
    }

    public void BuildRestaurant(RestaurantBuilding.RestaurantData restState, bool forceCameraUpdate = false, bool setMaxXPos = false, bool useThemeForSize = false)
    {
        // The build runs inside the callback: at once if all bundles exist, or frames later after
        // downloads.
        VerifyValidAssets(restState, (b) =>
        {
            if (b)
            {
                // SetRestaurantSize writes restState.size in place and returns null here, so
                // restState stays the same object.
                RestaurantBuilding.RestaurantData sizeResult = SetRestaurantSize(restState, useThemeForSize);
                if (sizeResult != null)
                    restState = sizeResult;

                // Unity defers Destroy to the end of the frame, so the old holder lingers briefly
                // beside the new one.
                WipeRestaurant();

                restaurantHolder = new GameObject("RestaurantHolder");

                // Chunks sit at x 0, 2, 4…, matching the bounds markers CameraDrag places at -1
                // and size*2-1.
                for (int i = 0; i < restState.size; i++)
                {
                    //Find spawn point
                    GameObject pair = Instantiate(chunk.gameObject, new Vector3(0 + (i * 2), 0, 0), Quaternion.identity) as GameObject;
                    pair.transform.SetParent(restaurantHolder.transform);
                    RestaurantChunk obj = pair.GetComponent<RestaurantChunk>();
                    restaurant.Add(obj);
                }

                // BuildTheme may append two alcove chunks that the later loops then include;
                // BuildFeature rebuilds tables and lights; SetLightingScheme scans only the
                // renderers present when it runs.
                BuildTheme(restState);
                BuildFloor(restState);
                BuildWindows(restState);
                BuildLights(restState);
                BuildTables(restState);
                BuildForeground(restState);
                BuildBackground(restState);
                BuildFeature(restState);
                SetLightingScheme(restState);
                BuildMaitreD(restState);

                // With setMinX true, the camera ends at maxX when setMaxXPos is set and at minX
                // otherwise.
                if (forceCameraUpdate)
                    SetCameraBounds(_displayedSize, true, setMaxXPos);

                if (_boundsAfterBuildPending)
                {
                    _boundsAfterBuildPending = false;
                    // Default flags leave the camera at the middle resting point.
                    cameraControl.SetCameraBounds(_displayedSize);
                }

                GetRestaurantControl();
            }
            else
            {
                _boundsAfterBuildPending = false;
                Debug.LogError("RestaurantBuilder - BuildRestaurant: Failed to load restaurant, missing assets.");
                // Missing assets abandon the build and return to the landing state.
                UserInterface.System.StateMachine.LoadNewState(new UserInterface.States.LandingState());
            }
        });
    }

    public void CenterOnTable()
    {
        SetCameraBounds(_displayedSize, false, false);
    }

    private RestaurantBuilding.RestaurantData SetRestaurantSize(RestaurantBuilding.RestaurantData restState, bool themeForSize = false)
    {
        // Indexed by tier, so tiers 0 to 3 give 2 to 5 chunks.
        int[] sizes = new int[] { 2, 3, 4, 5 };

        int highestTheme = 0;

        if (themeForSize)
        {
            RestaurantProduct theme = restState.Theme;

            highestTheme = theme.Tier;
        }

        RestaurantState bob = UserInterface.System.StateMachine.State as RestaurantState;
        // Owned purchases are added only in the player's own restaurant; when viewing a friend,
        // the friend's theme tier, if requested, sets the size alone.
        if (bob != null && bob.IsViewingFriend == false)
        {
            foreach (string purchase in LANTAVAN.Server.WalletAssistant.DurablePurchases)
            {
                RestaurantProduct product = Purchasing.ProductList.GetProduct<RestaurantProduct>(purchase);
                if (product != null)
                {
                    switch (product.CatergoryCode)
                    {
                        case "thm":
                            if (highestTheme < product.Tier)
                                highestTheme = product.Tier;
                            break;
                    }
                }
            }
        }

        int alcove = 0;
        // A non-empty feature adds a slot; e.g. tier 2 plus a feature gives 4 + 1 = 5.
        if (!restState.Feature.IsEmpty())
            alcove = 1;

        restState.size = sizes[highestTheme] + alcove;
        _displayedSize = sizes[highestTheme] + alcove;

        return null;
    }

    /// <summary>
    /// Spawns the theme shell in every chunk; for ids containing ".t3" it appends two alcove
    /// chunks, then places a lectern chosen by the tier in the id on chunk 0.
    /// </summary>
    public void BuildTheme(RestaurantBuilding.RestaurantData restState)
    {
        RestaurantThemeProduct theme = restState.Theme as RestaurantThemeProduct;
        if (theme != null)
        {
            for (int i = 0; i < restaurant.Count; i++)
            {
                restaurant[i].shellObject = SpawnItem(restaurant[i], i, theme, restState, restaurant[i].shellSpawn, restaurant[i].shellObject);
            }
        }

        if (theme.Id.Contains(".t3"))
        {
            RestaurantThemeProduct server = restState.Theme as RestaurantThemeProduct;

            for (int i = 0; i < 2; i++)
            {
                // Alcoves go at (size-1)*2 and (size-2)*2; with size 5, that is x 8 and 6, over
                // the last two base chunks.
                GameObject pair = Instantiate(chunk.gameObject, new Vector3(((restState.size -1) * 2) - (i*2), 0, 0), Quaternion.identity) as GameObject;
                pair.transform.SetParent(restaurantHolder.transform);
                RestaurantChunk obj = pair.GetComponent<RestaurantChunk>();
                obj.CreateAlcove();
                restaurant.Add(obj);
                obj.shellObject = server.BuildAlcove(obj, i);
                ZeroPosition(obj.shellObject, obj.shellSpawn);
            }
        }

        if (restaurant[0].lecternObject != null)
        {
            Destroy(restaurant[0].lecternObject);
            restaurant[0].lecternObject = null;
        }

        GameObject lectern = null;
        // The tier is read by substring, checked in the order .t1/.t0, .t2, .t3.
        if (theme.Id.Contains(".t1") || theme.Id.Contains(".t0"))
        {
            lectern = Instantiate(LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>("hb.r.lectern.t1"), Vector3.zero, Quaternion.identity) as GameObject;
        }
        else if (theme.Id.Contains(".t2"))
        {
            lectern = Instantiate(LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>("hb.r.lectern.t2"), Vector3.zero, Quaternion.identity) as GameObject;

        }
        else if (theme.Id.Contains(".t3"))
        {
            lectern = Instantiate(LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>("hb.r.lectern.t3"), Vector3.zero, Quaternion.identity) as GameObject;
        }

        if (lectern != null)
        {
            lectern.transform.SetParent(restaurant[0].lecternSpawn);
            lectern.transform.localPosition = Vector3.zero;
            lectern.transform.localEulerAngles = Vector3.zero;
        }
    }

    public void BuildFloor(RestaurantBuilding.RestaurantData restState)
    {
        RestaurantProduct floor = restState.Floor as RestaurantFloorProduct;
        if (floor != null)
        {
            for (int i = 0; i < restaurant.Count; i++)
            {
                restaurant[i].floorObject = SpawnItem(restaurant[i], i, floor, restState, restaurant[i].floorSpawn, restaurant[i].floorObject);
            }
        }
    }

    /// <summary>
    /// Only chunk 0 gets the maître d'.
    /// </summary>
    public void BuildMaitreD(RestaurantBuilding.RestaurantData restState)
    {
        RestaurantProduct maitrad = restState.MaitreD as RestaurantMaitreDProduct;
        if (maitrad != null)
        {
            restaurant[0].maitraDObject = SpawnItem(restaurant[0], 0, maitrad, restState, restaurant[0].maitraDSpawn, restaurant[0].maitraDObject);
        }
    }

    public void BuildWindows(RestaurantBuilding.RestaurantData restState)
    {
        RestaurantProduct windows = restState.Windows as RestaurantWindowProduct;
        if (windows != null)
        {
            for (int i = 0; i < restaurant.Count; i++)
            {
                restaurant[i].middleWallObject = SpawnItem(restaurant[i], i, windows, restState, restaurant[i].middleWallSpawn, restaurant[i].middleWallObject, restState.Theme as RestaurantThemeProduct);
            }
        }
    }

    /// <summary>
    /// Starts at chunk 1, so chunk 0 gets no roof light; in the others, an existing wall light is
    /// removed first.
    /// </summary>
    public void BuildLights(RestaurantBuilding.RestaurantData restState)
    {
        RestaurantProduct lights = restState.Lights as RestaurantLightProduct;
        if (lights != null)
        {
            for (int i = 1; i < restaurant.Count; i++)
            {
                if (restaurant[i].middleWallLightObject != null)
                {
                    Destroy(restaurant[i].middleWallLightObject);
                    restaurant[i].middleWallLightObject = null;
                }

                restaurant[i].middleRoofObject = SpawnItem(restaurant[i], i, lights, restState, restaurant[i].middleRoofSpawn, restaurant[i].middleRoofObject, restState.Theme as RestaurantThemeProduct);
            }
        }
    }

    /// <summary>
    /// Collects the shared materials using either lightmap shader and sets their light and ambient
    /// colours. As these are shared assets, every renderer using them changes too. The Lights
    /// product must be non-null.
    /// </summary>
    public void SetLightingScheme(RestaurantBuilding.RestaurantData restState)
    {
        List<Material> analytics = new List<Material>();
        MeshRenderer[] renderers = restaurantHolder.GetComponentsInChildren<MeshRenderer>();

        foreach (MeshRenderer r in renderers)
        {
            for (int i = 0; i < r.sharedMaterials.Length; i++)
            {
                if (r.sharedMaterials[i] != null)
                {
                    if (r.sharedMaterials[i].shader.name == "Custom/HalfBakedLightmap" || r.sharedMaterials[i].shader.name == "Custom/HalfBakedLightmapAlpha")
                    {
                        analytics.Add(r.sharedMaterials[i]);
                    }
                }
            }
        }

        RestaurantLightProduct lights = restState.Lights as RestaurantLightProduct;

        Color light = lights.lightColor;
        Color ambi = lights.ambientColor;

        for (int i = 0; i < analytics.Count; i++)
        {
            analytics[i].SetColor("_LightCol", light);
            analytics[i].SetColor("_AmbientCol", ambi);
        }
    }

    public void BuildTables(RestaurantBuilding.RestaurantData restState)
    {
        // Patron anchors are cleared first and re-read by AdjustPatronList once tables are
        // spawned.
        PatronPlacement.Instance.ClearTransforms();

        RestaurantProduct tables = restState.Tables as RestaurantTableProduct;

        UpdateTableCache(restaurant.Count);

        if (tables != null && !tables.IsEmpty())
        {
            for (int i = 0; i < restaurant.Count; i++)
            {
                restaurant[i].middleFloorObject = SpawnItem(restaurant[i], i, tables, restState, restaurant[i].middleFloorSpawn, restaurant[i].middleFloorObject, restState.Theme as RestaurantThemeProduct);
            }
        }

        // An empty table product removes tables; a null one leaves them as they are.
        if (tables != null && tables.IsEmpty())
        {
            for (int i = 0; i < restaurant.Count; i++)
            {
                Destroy(restaurant[i].middleFloorObject);
                restaurant[i].middleFloorObject = null;
            }
        }

        PatronPlacement.Instance.AdjustPatronList();
    }

    /// <summary>
    /// Adds entries until the cache covers size. Region = floor(completed levels /
    /// LEVELS_PER_REGION), falling back to 0 if that food asset is missing; e.g. 23 and 10 give
    /// "Food_Information_2". Range(0,100) &gt; 50 holds for 51 to 99, so about 49% of tables get a
    /// random food index in [0, count).
    /// </summary>
    private void UpdateTableCache(int size)
    {
        if (_tableFoodCache.Count < size)
        {
            while (_tableFoodCache.Count < size)
            {
                int check = Mathf.FloorToInt(Mediators.ProgressionMediator.GetCompletedLevels() / LANTAVAN.Server.Constants.LEVELS_PER_REGION);

                if (!LANTAVAN.AssetLibrary.AssetLibraryAssistant.AssetExists("Food_Information_" + check))
                    check = 0;

                string[] foodIds = LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>("Food_Information_" + check)
                    .GetComponent<FoodItemInformation>().foodIds;

                if (UnityEngine.Random.Range(0, 100) > 50)
                {
                    _tableFoodCache.Add(UnityEngine.Random.Range(0, foodIds.Length));
                }
                else
                {
                    _tableFoodCache.Add(-1);
                }
            }
        }
    }

    /// <summary>
    /// Indices past the cache read as -1, the same as "no food".
    /// </summary>
    public int ReturnTableSettingId(int index)
    {
        if (index < _tableFoodCache.Count)
        {
            return _tableFoodCache[index];
        }

        return -1;
    }

    /// <summary>
    /// Alcove chunks are skipped; with no foreground product, each chunk's front object is
    /// destroyed.
    /// </summary>
    public void BuildForeground(RestaurantBuilding.RestaurantData restState)
    {
        RestaurantProduct foreground = restState.Foreground as RestaurantForegroundProduct;

        for (int i = 0; i < restaurant.Count; i++)
        {
            if (foreground != null)
            {
                if (!restaurant[i].isAlcove)
                {
                    restaurant[i].frontFloorObject = SpawnItem(restaurant[i], i, foreground, restState, restaurant[i].frontFloorSpawn, restaurant[i].frontFloorObject);
                }
            }
            else
            {
                MakeEmptySlot(restaurant[i].frontFloorObject);
            }
        }
    }

    public void BuildBackground(RestaurantBuilding.RestaurantData restState)
    {
        RestaurantProduct background = restState.Background as RestaurantBackgroundProduct;

        for (int i = 0; i < restaurant.Count; i++)
        {
            if (background != null)
            {
                if (!restaurant[i].isAlcove)
                {
                    restaurant[i].backFloorObject = SpawnItem(restaurant[i], i, background, restState, restaurant[i].backFloorSpawn, restaurant[i].backFloorObject);
                }
            }
            else
            {
                MakeEmptySlot(restaurant[i].backFloorObject);
            }
        }
    }

    /// <summary>
    /// Targets index size-1, the last base chunk (alcoves are appended after it), replacing its
    /// table; an empty feature re-runs BuildTables to put the table back, and lights are rebuilt
    /// after.
    /// </summary>
    public void BuildFeature(RestaurantBuilding.RestaurantData restState)
    {
        RestaurantProduct feature = restState.Feature as RestaurantFeatureProduct;
        if (feature != null)
        {
            int index = restState.size - 1;
            restaurant[index].middleFloorObject = SpawnItem(restaurant[index], index, feature, restState, restaurant[index].middleFloorSpawn, restaurant[index].middleFloorObject);

            if (feature.IsEmpty())
                BuildTables(restState);

            BuildLights(restState);
        }
    }

    public void PlayCurrentFeatureSound(RestaurantBuilding.RestaurantData restState)
    {
        // Uses the same slot as BuildFeature.
        int index = restState.size - 1;
        if (restState.Feature.IsEmpty() == false && restaurant[index].middleFloorObject != null)
        {
            PlaySoundOnAwake soundPlayer = restaurant[index].middleFloorObject.GetComponent<PlaySoundOnAwake>();
            if (soundPlayer != null)
            {
                soundPlayer.PlaySoundOnce();
            }
        }
    }

    /// <summary>
    /// With a null product it returns null and leaves objectHolder untouched. themeRef only acts as
    /// a switch; the theme passed on is always restState.Theme.
    /// </summary>
    public GameObject SpawnItem(RestaurantChunk chunkObj, int index, RestaurantProduct product, RestaurantBuilding.RestaurantData restState, Transform position, GameObject objectHolder, RestaurantProduct themeRef = null)
    {
        if (product != null)
        {
            if (objectHolder != null)
            {
                Destroy(objectHolder);
                objectHolder = null;
            }

            GameObject spawnedItem;
            if (themeRef != null)
            {
                spawnedItem = product.Spawn(chunkObj, index, restState, restState.Theme as RestaurantThemeProduct);
            }
            else
            {
                spawnedItem = product.Spawn(chunkObj, index, restState, null);
            }

            if (spawnedItem != null)
            {
                ZeroPosition(spawnedItem, position);
                return spawnedItem;
            }
        }

        return null;
    }

    /// <summary>
    /// Parents the object and resets its local pose so it sits exactly on the spawn point.
    /// </summary>
    private void ZeroPosition(GameObject obj, Transform targetPosition)
    {
        if (obj != null)
        {
            obj.transform.SetParent(targetPosition);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
        }
    }

    private void MakeEmptySlot(GameObject objectHolder)
    {
        Destroy(objectHolder);
        objectHolder = null;
    }

    public void EditRestaurantItem(RestaurantProduct product, RestaurantItemButton button, Action<bool> callback)
    {
        // The control reference may be missing if no build has run in a RestaurantState yet.
        if (restaurantControl == null)
            GetRestaurantControl();

        StartCoroutine(ToggleLoadingSceen(true, product, button, callback));
    }

    private void EditItem(RestaurantProduct product, RestaurantItemButton button, Action<bool> callback = null)
    {
        editor.EditItem(product, button, callback);
    }

    /// <summary>
    /// With a product and button, it shows loading, waits one frame so the overlay can draw, and
    /// hides it when the editor calls back; otherwise it only sets the loading state.
    /// </summary>
    IEnumerator ToggleLoadingSceen(bool on, RestaurantProduct product = null, RestaurantItemButton button = null, Action<bool> callback = null)
    {
        if (product != null && button != null)
        {
            restaurantControl.ToggleLoading(on);
            yield return null;

            editor.EditItem(product, button, (b) =>
            {
                restaurantControl.ToggleLoading(!on);
                if (callback != null)
                    callback(b);
            });
        }
        else
        {
            restaurantControl.ToggleLoading(on);
        }
    }

    public void ToggleLoading(bool on)
    {
        StartCoroutine(ToggleLoadingSceen(on));
    }

    //--> Custom
    void GetRestaurantControl()
    {
        RestaurantState rest = UserInterface.System.StateMachine.State as RestaurantState;
        if (rest != null)
            restaurantControl = rest.GetControl<RestaurantControl>();
    }

    /// <summary>
    /// Friends' restaurants are sized from their own theme, and the camera is placed at minX.
    /// </summary>
    public void ViewFriendRestaurant(RestaurantBuilding.RestaurantData friendState)
    {
        BuildRestaurant(friendState, true, false, true);
    }

    public void RevertRestaurant()
    {
        RestaurantBuilding.RestaurantData restaurantState = LANTAVAN.Server.RestaurantStateAssistant.Load();
        // Set before building so the asynchronous build resets the camera bounds when it finishes.
        _boundsAfterBuildPending = true;
        BuildRestaurant(restaurantState);
    }
}
