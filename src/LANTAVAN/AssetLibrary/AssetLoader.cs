/*
 * Loads assets from bundle files already saved to local storage and keeps the opened bundles in a
 * memory pool capped by size. Every public Load call adds one to a per-bundle request count and
 * then goes through LoadAssetBundle. That method returns a cached bundle, waits on a load that is
 * already in progress, or reads the file from disk. A newly opened bundle is added to the pool,
 * and the oldest bundles are evicted once the total size reaches the cap. An evicted bundle is
 * only unloaded when its request count drops below one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LANTAVAN.Utilities;

namespace LANTAVAN.AssetLibrary
{
    public class AssetLoader : MonoBehaviour 
    {
        /// <summary>
        /// Cap in bytes. Sizes come from a request's downloaded byte count or from the file length,
        /// and eviction starts once the running total reaches this value.
        /// </summary>
        private const int _MAX_MEMORY_POOL = 5120000; // 5mb aproximation.

        /// <summary>
        /// Running byte total of the bundles listed in _bundlePoolOrder. It is serialized so it
        /// shows in the Inspector.
        /// </summary>
        [SerializeField]
        private int _currentPoolSize;

        /// <summary>
        /// Pooled bundle names, oldest first. Eviction always removes index 0.
        /// </summary>
        [SerializeField]
        private List<string> _bundlePoolOrder;

        /// <summary>
        /// Byte size recorded for each pooled bundle, subtracted from _currentPoolSize when the
        /// bundle leaves the pool.
        /// </summary>
        private Dictionary<string, int> _bundleMemoryPool;

        private Dictionary<string, AssetBundle> _loadedBundles;

        /// <summary>
        /// In-progress file requests, so a second coroutine for the same bundle waits on the
        /// existing WWW instead of opening the file again.
        /// </summary>
        private Dictionary<string, WWW> _loadingBundles;

        /// <summary>
        /// Number of Load calls per bundle name. UnloadBundle lowers it by one and only unloads the
        /// bundle once it falls below 1.
        /// </summary>
        private Dictionary<string, int> _loadQueue;

        /// <summary>
        /// Must run before any Load call, because every method uses these collections without a
        /// null check.
        /// </summary>
        public void Awake()
        {
            // setup dictionaries
            _bundlePoolOrder = new List<string>();
            _bundleMemoryPool = new Dictionary<string, int>();
            _loadedBundles = new Dictionary<string, AssetBundle>();
            _loadingBundles = new Dictionary<string, WWW>();
            _loadQueue = new Dictionary<string, int>();
        }

        /*==================================================  PUBLIC METHODS ==================================================*/

        // LOAD 
        public void Load<T>(string assetName, string bundleName, bool useBundles, Action<T> callback) where T : UnityEngine.Object
        {
            // When useBundles is false nothing is loaded and callback is never invoked.
            if (useBundles)
            {
                if (_loadQueue.ContainsKey(bundleName))
                {
                    _loadQueue[bundleName]++;
                }
                else
                {
                    _loadQueue.Add(bundleName, 1);
                }
            
                // Load from bundle
                StartCoroutine(LoadAssetBundle(bundleName, (AssetBundle bundle) =>
                    {
                        if (bundle != null)
                        {
                            // The lookup name gets a suffix from GetExtension, so
                            // Load<GameObject>("Hero", ...) searches the bundle for "Hero.prefab".
                            if (bundle.Contains(assetName + GetExtension(typeof(T))))
                            {
                                // AsyncLoadAsset is called with T as UnityEngine.Object, and the
                                // cast to the caller's T happens here with "as", so a wrong type
                                // gives null rather than an exception.
                                StartCoroutine(AsyncLoadAsset(bundle.LoadAssetAsync(assetName + GetExtension(typeof(T)), typeof(T)), (UnityEngine.Object result) =>
                                    {
                                        T asset = result as T; 
                                        if (asset == null && Log.Validate(Log.Type.Server, Log.Verbosity.Error))
                                        {
                                            Debug.LogError(string.Format("Load Error : Asset {0} is null and/or attempting an invalid cast to type {1}", assetName, typeof(T)));
                                        }
                                        if (callback != null) 
                                        {
                                            callback(asset);
                                        }
                                        else if (Log.Validate(Log.Type.Server, Log.Verbosity.Error))
                                        {
                                            Debug.LogError("Load Error : Callback is null.");
                                        }
                                    }));
                            }
                            else
                            {
                                if (Log.Validate(Log.Type.Server, Log.Verbosity.Error))
                                {
                                    Debug.LogError(string.Format("Load Error : No asset with name {0} found in bundle {1}", assetName, bundleName));
                                }
                                // Both failure branches pass null to the callback, so callers must
                                // handle a null asset.
                                if (callback != null)
                                {
                                    callback(null);
                                }
                            }
                        }
                        else
                        {
                            if (Log.Validate(Log.Type.Server, Log.Verbosity.Error))
                            {
                                Debug.LogError(string.Format("Load Error : Error loading asset bundle, no bundle found with the name: {0}", bundleName));
                            }
                            if (callback != null)
                            {
                                callback(null);
                            }
                        }
                    }));
            }
        }

        /// <summary>
        /// Blocking variant. It reads the whole bundle file on the calling frame and returns null
        /// on any failure or when useBundles is false.
        /// </summary>
        public T Load<T>(string assetName, string bundleName, bool useBundles) where T : UnityEngine.Object
        {
            T asset = null;

            if (useBundles)
            {
                if (_loadQueue.ContainsKey(bundleName))
                {
                    _loadQueue[bundleName]++;
                }
                else
                {
                    _loadQueue.Add(bundleName, 1);
                }

                // Load from bundle
                AssetBundle bundle = LoadAssetBundle(bundleName);

                if (bundle != null)
                {
                    if (bundle.Contains(assetName + GetExtension(typeof(T))))
                    {
                        asset = bundle.LoadAsset(assetName + GetExtension(typeof(T)), typeof(T)) as T;
                        if (asset == null && Log.Validate(Log.Type.Server, Log.Verbosity.Error))
                        {
                            Debug.LogError(string.Format("Load Error : Asset {0} is null and/or attempting an invalid cast to type {1}", 
                                        assetName, 
                                        typeof(T)));
                        }                        
                    }
                    else
                    {
                        if (Log.Validate(Log.Type.Server, Log.Verbosity.Error))
                        {
                            Debug.LogError(string.Format("Load Error : No asset with name {0} found in bundle {1}", assetName, bundleName));
                        }
                    }
                }
                else
                {
                    if (Log.Validate(Log.Type.Server, Log.Verbosity.Error))
                    {
                        Debug.LogError("Load Error : Error loading asset bundle, no bundle found with the name: " + bundleName);
                    }
                }
            }

            return asset;
        }

        // ============================================================================ //

        private string GetExtension(Type t)
        {
            // Texture2D and any type not listed get no suffix, and Sprite maps to ".png". For
            // example, Load<Sprite>("icon", ...) looks up "icon.png".
            string extension = string.Empty;

            if (t == typeof(GameObject))
            {
                extension = ".prefab";
            }
            if (t == typeof(Texture2D))
            {
                extension = string.Empty;
            }
            if (t == typeof(Sprite))
            {
                extension = ".png";
            }
            return extension;
        }

        // ============================================================================ //

        public void Load(string searchBundleName, bool useBundles, Action<UnityEngine.Object[]> callback)
        {
            if (useBundles)
            {
                // Ensure bundle name is lower case. Bundles stored as lower case.
                string bundleName = searchBundleName.ToLower();
                // This overload lowercases the name first, so the request count and the cache both
                // use the lowercased key.
                if (_loadQueue.ContainsKey(bundleName))
                {
                    _loadQueue[bundleName]++;
                }
                else
                {
                    _loadQueue.Add(bundleName, 1);
                }

                // Load from bundle
                StartCoroutine(LoadAssetBundle(bundleName, (AssetBundle bundle) =>
                    {
                        if (bundle == null)
                        {
                            if (Log.Validate(Log.Type.Server, Log.Verbosity.Error))
                            {
                                Debug.LogError("Bundle Load Error : Error loading asset bundle, no bundle found with the name: " + bundleName);
                            }
                            if (callback != null)
                            {
                                // Passes an empty array rather than null, so callers can iterate
                                // without a check.
                                callback(new UnityEngine.Object[0]);
                            }
                            return;
                        }
                        StartCoroutine(AsyncLoadAssets(bundle.LoadAllAssetsAsync(), (UnityEngine.Object[] result) =>
                            {
                                if (callback != null)
                                {
                                    callback(result);
                                }
                                else if (Log.Validate(Log.Type.Server, Log.Verbosity.Error))
                                {
                                    Debug.LogError("AssetLibrary : Callback is null.");
                                }
                            }));
                    }));
            }
        }

        /// <summary>
        /// Unlike the async overload, the name is used as given, not lowercased. The error is also
        /// logged when useBundles is false, and an empty array is returned.
        /// </summary>
        public UnityEngine.Object[] Load(string bundleName, bool useBundles)
        {
            if (useBundles)
            {
               
                if (_loadQueue.ContainsKey(bundleName))
                {
                    _loadQueue[bundleName]++;
                }
                else
                {
                    _loadQueue.Add(bundleName, 1);
                }
                
                // Load from bundle
                AssetBundle bundle = LoadAssetBundle(bundleName);

                if (bundle != null)
                {
                    return bundle.LoadAllAssets();
                }
            }
            if (Log.Validate(Log.Type.Server, Log.Verbosity.Error))
            {
                Debug.LogError("Bundle Load Error : Error loading asset bundle, no bundle found with the name: " + bundleName);
            }
            return new UnityEngine.Object[0];
        }

        /*==================================================  PRIVATE METHODS ==================================================*/

        private IEnumerator AsyncLoadAsset<T>(AssetBundleRequest bundleReq, Action<T> callback) where T : UnityEngine.Object
        {
            // Yielding an AssetBundleRequest suspends the coroutine until the asynchronous load
            // has finished.
            yield return bundleReq;

            UnityEngine.Object asset = bundleReq.asset;

            callback((T)asset);
        }

        private IEnumerator AsyncLoadAssets(AssetBundleRequest bundleReq, Action<UnityEngine.Object[]> callback)
        {
            yield return bundleReq;

            UnityEngine.Object[] asset = bundleReq.allAssets;

            callback(asset);
        }

        /// <summary>
        /// Resolves a bundle in three ways. A bundle already in _loadedBundles is passed to the
        /// callback within the first step. A load already in progress is awaited. Otherwise the
        /// bundle file is read through WWW and recorded in the pool.
        /// </summary>
        public IEnumerator LoadAssetBundle(string bundleToLoad, Action<AssetBundle> callback)
        {
            if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
            {
                Debug.Log("LoadAssetBundle : BundleName = " + bundleToLoad);
            }

            AssetBundle bundle;
            if (_loadedBundles.TryGetValue(bundleToLoad, out bundle))
            {
                if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
                {
                    Debug.Log("LoadAssetBundle : Bundle cached in memory pool.");
                }
                callback(bundle);
            }
            else
            {
                WWW req;
                if (_loadingBundles.TryGetValue(bundleToLoad, out req))
                {
                    // Another coroutine owns this request, so this one only polls each frame and
                    // reads the cached bundle once the load has finished.
                    while (_loadingBundles.ContainsKey(bundleToLoad))
                    {
                        yield return null;
                    }
                    _loadedBundles.TryGetValue(bundleToLoad, out bundle);
                }
                else
                {
                    string bundleName = bundleToLoad + ".unity3d";
                    // Only bundles already saved by FileIO as "<name>.unity3d" are loaded. A
                    // missing file leaves bundle null for the callback.
                    if (FileIO.FileExists(bundleName))
                    {
                        // Load from cache if possible.
                        req = new WWW("file://" + FileIO.GetSaveLocationPrefix() + bundleName);
                        // The request is registered before the first yield, so concurrent callers
                        // find it and wait instead of starting a duplicate read.
                        _loadingBundles.Add(bundleToLoad, req);
                
                        yield return req;

                        if (req.error != null && Log.Validate(Log.Type.Server, Log.Verbosity.Error))
                        {
                            Debug.LogError("Bundle Load Exception : Error loading asset bundle " + bundleName + ". " + req.error);
                        }
                        // The pool size comes from the request's downloaded byte count.
                        // ManageMemoryPool runs before the bundle is added to _loadedBundles.
                        if (!_loadedBundles.TryGetValue(bundleToLoad, out bundle))
                        {
                            bundle = req.assetBundle;
                            if (bundle != null)
                            {
                                ManageMemoryPool(bundleToLoad, req.bytesDownloaded);
                                _loadedBundles.Add(bundleToLoad, bundle);
                            }
                        }
                        _loadingBundles.Remove(bundleToLoad);
                        req.Dispose();
                    }
                    else if (Log.Validate(Log.Type.Server, Log.Verbosity.Error))
                    {
                        Debug.LogError("Bundle Load Exception : Error loading asset bundle " + bundleToLoad + " does not exist! Please download asset bundles before attempting to access them.");
                    }
                }
                callback(bundle);
            }
        }

        /// <summary>
        /// Blocking counterpart of the coroutine. It reads the whole file into a byte array and
        /// opens the bundle from memory.
        /// </summary>
        public AssetBundle LoadAssetBundle(string bundleToLoad)
        {
            AssetBundle bundle;
            if (!_loadedBundles.TryGetValue(bundleToLoad, out bundle))
            {
                string bundleName = bundleToLoad + ".unity3d";
                if (FileIO.FileExists(bundleName))
                {
                    // Load asset locally if possible
                    _loadingBundles[bundleToLoad] = null;
                    byte[] data = FileIO.ReadFromDisk<byte[]>(bundleName, FileIO.GetSaveLocationPrefix());
                    bundle = AssetBundle.LoadFromMemory(data);
                    if (bundle != null)
                    {
                        // The file's byte length is the size charged to the pool.
                        ManageMemoryPool(bundleToLoad, data.Length);
                        _loadedBundles.Add(bundleToLoad, bundle);
                    }
                    _loadingBundles.Remove(bundleToLoad);
                }
                else if (Log.Validate(Log.Type.Server, Log.Verbosity.Error))
                {
                    Debug.LogError("Bundle Load Exception : Error loading asset bundle " + bundleName + " does not exist! Please download asset bundles before attempting to access them.");
                }
            }
            return bundle;
        }

        /*==================================================  MEMORY CACHE METHODS ==================================================*/

        public void ClearMemoryPool(bool unloadAssets = false)
        {
            // Walks from newest to oldest using index i-1, so RemoveAt never shifts entries that
            // have not been visited yet.
            for(int i = _bundlePoolOrder.Count; i > 0; i--)
            {
                string bundleName = _bundlePoolOrder[i-1];
                _currentPoolSize -= _bundleMemoryPool[bundleName];
                _bundleMemoryPool.Remove(bundleName);
                _bundlePoolOrder.RemoveAt(i-1);
                // The pool holds the bundle for every request made of it, so all are released and
                // a bundle requested more than once is unloaded too.
                while (_loadQueue.ContainsKey(bundleName))
                {
                    UnloadBundle(bundleName, unloadAssets);
                }
            }
        }

        /// <summary>
        /// Adds a bundle to the pool, then evicts the oldest entries while the total is at or above
        /// the cap, never evicting the newly added one. Example: the pool holds A of 3,000,000 and B of 1,000,000 bytes, and C of
        /// 2,000,000 is added, giving 6,000,000. A is evicted, leaving 3,000,000, and the loop
        /// stops.
        /// </summary>
        private void ManageMemoryPool(string bundleName, int bundleSize)
        {
            _currentPoolSize += bundleSize;
            _bundleMemoryPool.Add(bundleName, bundleSize);
            _bundlePoolOrder.Add(bundleName);

            while (_currentPoolSize >= _MAX_MEMORY_POOL && _bundlePoolOrder.Count > 1)
            {
                // clear bundles from the memory pool
                string bundle = _bundlePoolOrder[0];
                _currentPoolSize -= _bundleMemoryPool[bundle];
                _bundleMemoryPool.Remove(bundle);
                _bundlePoolOrder.RemoveAt(0);
                while (_loadQueue.ContainsKey(bundle))
                {
                    UnloadBundle(bundle, false);
                }
            }
        }

        /// <summary>
        /// Names with no request count are ignored. Otherwise the count drops by one, and at zero
        /// the handle is unloaded and dropped from _loadedBundles.
        /// </summary>
        private void UnloadBundle(string bundleName, bool allAssets)
        {
            if (_loadQueue.ContainsKey(bundleName))
            {
                _loadQueue[bundleName]--;

                if (_loadQueue[bundleName] < 1)
                {
                    _loadQueue.Remove(bundleName);
                    AssetBundle bundle;
                    if (_loadedBundles.TryGetValue(bundleName, out bundle))
                    {
                        // With true, Unity also destroys objects already loaded from the bundle.
                        // With false, those objects remain usable.
                        bundle.Unload(allAssets);
                        _loadedBundles.Remove(bundleName);
                    }
                }
            }
        }
    }
}
