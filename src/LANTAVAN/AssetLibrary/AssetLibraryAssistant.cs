/*
 * Keeps two catalogues on disk, asset name to bundle name and the set of saved bundle names, and
 * checks both before loading from a bundle; both are read lazily and rewritten whole on every
 * assignment. Initialize chains three asynchronous steps through callbacks, each step calling the
 * next only when it has finished: record newly copied shipped bundles, fetch server metadata when
 * the network is reachable, then pick bundles into _required. Download takes that list, clears it
 * and runs a coroutine on the loader's host object that saves and records each bundle. Every
 * callback queued during a download runs once at its end. All state is static and shared by every
 * caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LANTAVAN.Server;
using LANTAVAN.Utilities;
using LocalAssetMetaData = LANTAVAN.Server.Core.LocalData.AssetMetaData;
using ServerAssetMetaData = LANTAVAN.Server.Core.ServerData.AssetMetaData;

namespace LANTAVAN.AssetLibrary
{
    /// <summary>
    /// Serves assets by name. An asset that the catalogue places in a bundle saved on this device is
    /// loaded from that bundle through the AssetLoader; any other name is loaded from Resources.
    /// Initialize copies the bundles shipped in Resources to local storage (AssetCache), reads the
    /// downloadable bundles' metadata and downloads those whose triggers call for them.
    /// </summary>
    public static class AssetLibraryAssistant
    {
        /// <summary>
        /// FORMAT : KEY = assetName - VALUE = bundleName. Kept in local storage.
        /// </summary>
        private const string _ASSET_CATALOGUE_FILE = "AssetCatalogue";

        /// <summary>
        /// Names of the bundles saved on this device. Kept in local storage.
        /// </summary>
        private const string _BUNDLE_CATALOGUE_FILE = "BundleCatalogue";

        /// <summary>
        /// TextAsset (JSON, KEY = bundleName - VALUE = its asset names) listing the bundles
        /// shipped in Resources/AssetBundles.
        /// </summary>
        private const string _RESOURCE_CATALOGUE = "AssetBundles/ResourceBundleCatalogue";

        /// <summary>
        /// SaveBundle writes each downloaded bundle as its name plus this suffix.
        /// </summary>
        private const string _BUNDLE_SUFFIX = ".unity3d";

        /// <summary>
        /// IsWanted compares this against each metadata entry's Platforms; an entry with an empty
        /// Platforms list is taken on any platform.
        /// </summary>
        private const string _PLATFORM = "Android";

        /// <summary>
        /// Null means not read yet; the properties below fill these on first use.
        /// </summary>
        private static Dictionary<string, string> _assetCatalogue;
        private static HashSet<string> _bundleCatalogue;
        private static Dictionary<string, List<string>> _resourceBundleCatalogue;

        private static AssetLoader _loader;
        private static AssetCache _cache;

        /// <summary>
        /// Starts empty, so IsDownloadRequired finds nothing to download until a fetch succeeds; a
        /// failed or skipped fetch keeps whatever list was there before.
        /// </summary>
        private static List<LocalAssetMetaData> _metaData = new List<LocalAssetMetaData>();
        /// <summary>
        /// Filled by IsDownloadRequired and taken and set to null by Download; null tells Download
        /// to run the check itself.
        /// </summary>
        private static List<LocalAssetMetaData> _required;
        /// <summary>
        /// Holds the callbacks of every Download call made before or during a running download;
        /// they all run once when that download ends.
        /// </summary>
        private static readonly List<Action> _downloadCallbacks = new List<Action>();

        /// <summary>
        /// Only ever 0 while a bundle downloads and 1 once it has finished; nothing sets finer
        /// steps.
        /// </summary>
        private static float _segmentProgress;

        #region Catalogues

        public static Dictionary<string, List<string>> ResourceBundleCatalogue
        {
            get
            {
                // A missing catalogue TextAsset gives an empty dictionary, so CacheResourceBundles
                // finds nothing missing and moves straight on.
                if (_resourceBundleCatalogue == null)
                {
                    TextAsset catalogue = Resources.Load<TextAsset>(_RESOURCE_CATALOGUE);
                    _resourceBundleCatalogue = catalogue != null
                        ? FileIO.Deserialize<Dictionary<string, List<string>>>(catalogue.text)
                        : new Dictionary<string, List<string>>();
                }
                return _resourceBundleCatalogue;
            }
            set { _resourceBundleCatalogue = value; }
        }

        public static Dictionary<string, string> AssetCatalogue
        {
            // Falls back to an empty dictionary through ReadFile when the file is absent or
            // unreadable; the setter writes the whole catalogue to disk.
            get { return _assetCatalogue ?? (_assetCatalogue = ReadFile<Dictionary<string, string>>(_ASSET_CATALOGUE_FILE)); }
            set
            {
                // A null assignment is stored and written as an empty collection, so later reads
                // never see null.
                _assetCatalogue = value ?? new Dictionary<string, string>();
                FileIO.WriteToDisk(FileIO.SerializeToString(_assetCatalogue), _ASSET_CATALOGUE_FILE);
            }
        }

        public static HashSet<string> BundleCatalogue
        {
            get { return _bundleCatalogue ?? (_bundleCatalogue = ReadFile<HashSet<string>>(_BUNDLE_CATALOGUE_FILE)); }
            set
            {
                _bundleCatalogue = value ?? new HashSet<string>();
                FileIO.WriteToDisk(FileIO.SerializeToString(_bundleCatalogue), _BUNDLE_CATALOGUE_FILE);
            }
        }

        /// <summary>
        /// Returns a new empty T when the file is absent, deserializes to null or throws, so a
        /// damaged catalogue acts as an empty one after a logged warning.
        /// </summary>
        private static T ReadFile<T>(string fileName) where T : class, new()
        {
            try
            {
                if (FileIO.FileExists(fileName))
                {
                    T read = FileIO.Deserialize<T>(FileIO.ReadFromDisk<string>(fileName));
                    if (read != null)
                    {
                        return read;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogWarning("AssetLibraryAssistant - unreadable " + fileName + ": " + ex.Message);
            }
            return new T();
        }

        /// <summary>
        /// Records a bundle saved on this device together with the assets it holds.
        /// </summary>
        private static void RecordBundle(string bundleName, IEnumerable<string> assetNames)
        {
            // Changes the cached collections in place and then assigns them back only so the
            // setters write both files; an asset already listed under another bundle now points to
            // this one.
            Dictionary<string, string> assets = AssetCatalogue;
            foreach (string asset in assetNames)
            {
                assets[asset] = bundleName;
            }
            HashSet<string> bundles = BundleCatalogue;
            bundles.Add(bundleName);
            AssetCatalogue = assets;
            BundleCatalogue = bundles;
        }

        #endregion

        #region Loading

        /// <summary>
        /// The loader and the cache live on one object that survives scene changes.
        /// </summary>
        private static void CreateHost()
        {
            // A non-null _loader means both components were already added.
            if (_loader != null)
            {
                return;
            }
            GameObject host = new GameObject("AssetLibrary");
            UnityEngine.Object.DontDestroyOnLoad(host);
            _loader = host.AddComponent<AssetLoader>();
            _cache = host.AddComponent<AssetCache>();
        }

        private static AssetLoader Loader
        {
            get { CreateHost(); return _loader; }
        }

        private static AssetCache Cache
        {
            get { CreateHost(); return _cache; }
        }

        private static bool TryGetBundle(string name, out string bundleName)
        {
            // Both checks are needed: a catalogue entry whose bundle is not in BundleCatalogue is
            // ignored and the name falls through to Resources.
            return AssetCatalogue.TryGetValue(name, out bundleName) && BundleCatalogue.Contains(bundleName);
        }

        public static T Load<T>(string name) where T : UnityEngine.Object
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            string bundleName;
            if (TryGetBundle(name, out bundleName))
            {
                T asset = Loader.Load<T>(name, bundleName, true);
                // If the bundle gives no asset, the same name is tried in Resources.
                if (asset != null)
                {
                    return asset;
                }
            }
            return Resources.Load<T>(name);
        }

        public static bool AssetExists(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            string bundleName;
            // A catalogue entry counts without opening the bundle; otherwise the Resources check
            // loads the asset to see whether it exists.
            return TryGetBundle(name, out bundleName) || Resources.Load<UnityEngine.Object>(name) != null;
        }

        /// <summary>
        /// True when the bundle of that name is saved on this device.
        /// </summary>
        public static bool BundleExists(string name)
        {
            return !string.IsNullOrEmpty(name) && BundleCatalogue.Contains(name);
        }

        #endregion

        #region Initialize and download

        public static bool IsDownloading { get; private set; }

        public static int DownloadSegmentsTotal { get; private set; }

        public static int DownloadSegmentsCompleted { get; private set; }

        public static string DownloadDescription { get; private set; }

        public static float DownloadProgressSegment
        {
            get { return _segmentProgress; }
        }

        public static float DownloadProgressOverall
        {
            // Example: 4 bundles, 3 finished and the current one at 0 gives (3 + 0) / 4 = 0.75.
            get { return DownloadSegmentsTotal == 0 ? 0f : (DownloadSegmentsCompleted + _segmentProgress) / DownloadSegmentsTotal; }
        }

        public static void Initialize(Action callback)
        {
            CreateHost();
            // Runs before any catalogue is read in the chain below.
            AssetDeprecation.CheckBundles();

            CacheResourceBundles(delegate
            {
                RetrieveMetaData(delegate
                {
                    // When the fetch was skipped or failed, this checks against the previous
                    // metadata, which is empty on a first run.
                    if (IsDownloadRequired())
                    {
                        Download(callback);
                    }
                    else if (callback != null)
                    {
                        // With nothing to download the callback runs here, synchronously inside
                        // the last step.
                        callback();
                    }
                });
            });
        }

        /// <summary>
        /// Copies the bundles shipped in Resources that are not yet on this device.
        /// </summary>
        private static void CacheResourceBundles(Action next)
        {
            bool missing = false;
            foreach (string bundle in ResourceBundleCatalogue.Keys)
            {
                // No break: the loop only needs to know whether any shipped bundle is unrecorded,
                // and one is enough to copy them.
                missing |= !BundleCatalogue.Contains(bundle);
            }
            if (!missing)
            {
                next();
                return;
            }

            Cache.CacheLocalBundles(delegate(List<KeyValuePair<string, string[]>> cached)
            {
                for (int i = 0; i < cached.Count; i++)
                {
                    // Each copied bundle is recorded with its asset names, so later loads find it
                    // on the device.
                    RecordBundle(cached[i].Key, cached[i].Value);
                }
                next();
            });
        }

        private static void RetrieveMetaData(Action next)
        {
            // Offline, the fetch is skipped and the chain goes on with the current metadata.
            if (!Reachability.IsReachable(false))
            {
                next();
                return;
            }

            ApiAssistant.FetchServerObjects<ServerAssetMetaData>("AssetMetaData", "name", string.Empty,
                delegate(ServerResult<List<ServerAssetMetaData>> result)
                {
                    if (result.isSuccessful && result.payload != null)
                    {
                        // The list is replaced only on success.
                        _metaData = new List<LocalAssetMetaData>();
                        for (int i = 0; i < result.payload.Count; i++)
                        {
                            _metaData.Add(new LocalAssetMetaData(result.payload[i]));
                        }
                    }
                    else
                    {
                        Debug.LogWarning("AssetLibraryAssistant - no asset metadata: " + result.error);
                    }
                    next();
                });
        }

        /// <summary>
        /// Works out which bundles must be downloaded now: those for this platform, not yet on
        /// the device, whose triggers pass, with the bundles they depend on first. Manual triggers
        /// are used up by the check, so the list is kept for the next Download.
        /// </summary>
        public static bool IsDownloadRequired()
        {
            _required = new List<LocalAssetMetaData>();
            for (int i = 0; i < _metaData.Count; i++)
            {
                LocalAssetMetaData meta = _metaData[i];
                if (!IsWanted(meta))
                {
                    continue;
                }
                // With ||, the call with true runs only when the call with false returns false.
                if (AssetTrigger.IsBundleRequired(meta, false) || AssetTrigger.IsBundleRequired(meta, true))
                {
                    // Dependencies go in before the bundle itself so they download first; one
                    // missing from the metadata, already saved or already listed is skipped, and
                    // dependencies of a dependency are not followed. Example: A needs B and only
                    // A's trigger passes, so _required becomes [B, A].
                    for (int d = 0; d < meta.Dependencies.Count; d++)
                    {
                        LocalAssetMetaData dependency = _metaData.Find(m => m.Name == meta.Dependencies[d]);
                        if (dependency != null && IsWanted(dependency) && !_required.Contains(dependency))
                        {
                            _required.Add(dependency);
                        }
                    }
                    if (!_required.Contains(meta))
                    {
                        _required.Add(meta);
                    }
                }
            }
            return _required.Count > 0;
        }

        private static bool IsWanted(LocalAssetMetaData meta)
        {
            // A bundle needs a name and a URL, must not be saved yet and must match the platform.
            return !string.IsNullOrEmpty(meta.Name) && !string.IsNullOrEmpty(meta.Url) && !BundleExists(meta.Name)
                && (meta.Platforms.Count == 0 || meta.Platforms.Contains(_PLATFORM));
        }

        public static void Download(Action callback)
        {
            // Queued before the IsDownloading check, so a call during a running download just
            // waits for that download's end without adding bundles.
            if (callback != null)
            {
                _downloadCallbacks.Add(callback);
            }
            if (IsDownloading)
            {
                return;
            }

            // After this the list is set to null, so the next Download checks again. With an empty
            // list the coroutine has no yield, finishes inside StartCoroutine and runs the
            // callbacks at once.
            if (_required == null)
            {
                IsDownloadRequired();
            }
            List<LocalAssetMetaData> bundles = _required;
            _required = null;
            // The coroutine runs on the host object, which survives scene changes.
            Loader.StartCoroutine(DownloadBundles(bundles));
        }

        private static IEnumerator DownloadBundles(List<LocalAssetMetaData> bundles)
        {
            IsDownloading = true;
            DownloadSegmentsTotal = bundles.Count;
            DownloadSegmentsCompleted = 0;

            for (int i = 0; i < bundles.Count; i++)
            {
                LocalAssetMetaData meta = bundles[i];
                DownloadDescription = string.IsNullOrEmpty(meta.Description) ? meta.Name : meta.Description;
                _segmentProgress = 0f;

                WWW request = new WWW(meta.Url);
                yield return request;

                // A failed download is logged and still counted as a finished segment; the bundle
                // stays unrecorded, so the next IsDownloadRequired picks it again.
                if (string.IsNullOrEmpty(request.error) && request.bytes != null && request.bytes.Length > 0)
                {
                    SaveBundle(meta.Name, request.bytes);
                }
                else
                {
                    Debug.LogError(string.Format("AssetLibraryAssistant - download of {0} failed: {1}", meta.Name, request.error));
                }
                request.Dispose();

                _segmentProgress = 1f;
                DownloadSegmentsCompleted++;
            }

            IsDownloading = false;
            _segmentProgress = 0f;
            DownloadDescription = string.Empty;

            // Copied and cleared first: IsDownloading is already false, so a callback that calls
            // Download starts a new download with a fresh queue instead of adding to this loop.
            List<Action> callbacks = new List<Action>(_downloadCallbacks);
            _downloadCallbacks.Clear();
            for (int i = 0; i < callbacks.Count; i++)
            {
                callbacks[i]();
            }
        }

        /// <summary>
        /// Writes the bundle where the AssetLoader reads it and records the names of its assets.
        /// </summary>
        private static void SaveBundle(string bundleName, byte[] data)
        {
            // Opened from memory only to list its asset names; nothing is written or recorded if
            // the bytes are not a bundle.
            AssetBundle bundle = AssetBundle.LoadFromMemory(data);
            if (bundle == null)
            {
                Debug.LogError("AssetLibraryAssistant - not a bundle: " + bundleName);
                return;
            }

            List<string> names = new List<string>();
            string[] assets = bundle.GetAllAssetNames();
            for (int i = 0; i < assets.Length; i++)
            {
                // Only the file name is kept: "assets/ui/icon.png" becomes "icon.png", and that is
                // the key recorded in AssetCatalogue.
                names.Add(System.IO.Path.GetFileName(assets[i]));
            }
            bundle.Unload(false);

            // The file is written before it is recorded, so a catalogue entry never comes before
            // its file.
            FileIO.WriteToDisk(data, bundleName + _BUNDLE_SUFFIX);
            RecordBundle(bundleName, names);
            Debug.Log(string.Format("AssetLibraryAssistant - saved bundle {0} ({1} assets)", bundleName, names.Count));
        }

        #endregion
    }
}
