using System.Collections.Generic;
using UnityEngine;
using LANTAVAN.Utilities;

namespace LANTAVAN.AssetLibrary
{
    /// <summary>
    /// Foundation for clearing legacy asset bundles that should no longer exist on a client.
    /// </summary>
    public class AssetDeprecation
    {
        /// <summary>
        /// Names are stored without the file suffix, which is appended when checking and deleting.
        /// </summary>
        private static readonly string[] _deprecatedBundles = new string[1]
        {
            string.Empty
        };
        private const string _FILE_TYPE_PREFIX = ".unity3d";

        /// <summary>
        /// Every persistent data directory is checked on application start
        /// in search of asset bundles with a bundle name found within the _deprecatedBundles.
        /// Any found are removed.
        /// </summary>
        public static void CheckBundles()
        {
            // Only need to clear if one of the deprecated bundles exist
            List<string> bundlesToClear = new List<string>();

            for (var b = 0; b < _deprecatedBundles.Length; ++b)
            {
                // Only bundles actually present on disk are passed on, so catalogues are left
                // untouched when none exist.
                if (FileIO.FileExists(_deprecatedBundles[b] + _FILE_TYPE_PREFIX))
                {
                    bundlesToClear.Add(_deprecatedBundles[b]);
                }
            }

            if (bundlesToClear.Count > 0)
            {
                ClearBundles(bundlesToClear);
            }
        }

        /// <summary>
        /// Handle of performing novel clean up when providing a var-length list of bundle names. (manual specifying & auto-generated)
        /// </summary>
        /// <param name="bundleNames">List of asset bundle names (excluding file-types)</param>
        private static void ClearBundles(List<string> bundleNames)
        {
            // FORMAT : KEY = assetPath - VALUE = bundleName
            HashSet<string> bundles = new HashSet<string>(bundleNames);
            // Keeps every asset whose owning bundle is not being cleared; assets of cleared
            // bundles are dropped from the catalogue.
            Dictionary<string, string> assets = new Dictionary<string, string>();
            HashSet<string> bundleCatalogue = AssetLibraryAssistant.BundleCatalogue;

            // The catalogue is read once here; its replacement is assigned at the end rather than
            // edited while enumerating.
            foreach (KeyValuePair<string, string> resource in AssetLibraryAssistant.AssetCatalogue)
            {
                if (!bundles.Contains(resource.Value))
                {
                    assets.Add(resource.Key, resource.Value);
                }
            }

            for (var b = 0; b < bundleNames.Count; ++b)
            {
                if (bundleCatalogue.Contains(bundleNames[b]))
                {
                    // Catalogue entry and file are both removed so neither outlives the other.
                    bundleCatalogue.Remove(bundleNames[b]);
                }
                FileIO.DeleteFile(bundleNames[b] + _FILE_TYPE_PREFIX);
            }

            // Rewrite the asset and bundle catalogue thanks to a complete re-save
            AssetLibraryAssistant.AssetCatalogue = assets;
            // Reassigned even though it was edited in place, so the property setter runs and the
            // catalogue is saved again.
            AssetLibraryAssistant.BundleCatalogue = bundleCatalogue;
        }
    }
}
