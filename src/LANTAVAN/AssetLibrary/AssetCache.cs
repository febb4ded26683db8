using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LANTAVAN.Utilities;

namespace LANTAVAN.AssetLibrary
{
    /// <summary>
    /// Copies the bundles packed within the Resources directory to local storage and reports the assets
    /// each bundle contains, as recorded in the Resource Bundle Catalogue of the AssetLibraryAssistant.
    /// </summary>
    public class AssetCache : MonoBehaviour
    {
        ///<summary>
        /// Location of bundles within the Resources directory [Already placed therein when shipping an app]. Only needs to be as specific
        /// as the immediate sub-folder of the Resources directory containing the packed bundles.
        ///</summary>
        private const string _BUNDLE_RESOURCES_LOCATION = "AssetBundles/";

        private const string _ASSET_BUNDLE_SUFFIX = ".unity3d";

        /// <summary>
        /// Loop through the bundles recorded in the resource bundle catalogue,
        /// write each of them to disk and collect the names of the assets they contain.
        /// </summary>
        /// <param name="callback">Callback function to be invoked once bundle cataloguing has completed successfully.</param>
        public void CacheLocalBundles(Action<List<KeyValuePair<string, string[]>>> callback)
        {
            StartCoroutine(Cache(callback));
        }

        private IEnumerator Cache(Action<List<KeyValuePair<string, string[]>>> callback)
        {
            if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
            {
                Debug.Log("AssetCache - CacheLocalBundles");
            }

            // make a copy of the resource bundle names
            List<string> bundlesToMove = new List<string>(AssetLibraryAssistant.ResourceBundleCatalogue.Keys);
            // Pairs each bundle name with the asset names its catalogue entry lists, in catalogue
            // key order.
            List<KeyValuePair<string, string[]>> assetsToRecord = new List<KeyValuePair<string, string[]>>();

            for (int b = 0; b < bundlesToMove.Count; ++b)
            {
                // The bundle is shipped as a TextAsset so its raw bytes can be copied out
                // unchanged; a missing resource yields null and the next line throws.
                TextAsset bundleToMove = Resources.Load<TextAsset>(_BUNDLE_RESOURCES_LOCATION + bundlesToMove[b]);

                // Written under the bundle name plus the suffix, the same name AssetDeprecation
                // later checks and deletes.
                FileIO.WriteToDisk(bundleToMove.bytes, bundlesToMove[b] + _ASSET_BUNDLE_SUFFIX);

                List<string> newAssets;
                // A bundle with a null asset list is still recorded, with an empty array, so every
                // copied bundle appears in the result.
                AssetLibraryAssistant.ResourceBundleCatalogue.TryGetValue(bundlesToMove[b], out newAssets);
                if (newAssets == null)
                    newAssets = new List<string>();

                assetsToRecord.Add(new KeyValuePair<string, string[]>(bundlesToMove[b], newAssets.ToArray()));
                // Yields one frame per bundle to spread the disk writes across frames.
                yield return null;
            }
            // Invoked only after every bundle is written; an exception stops the coroutine and the
            // callback never runs.
            if(callback != null)
                callback(assetsToRecord);
        }
    }
}
