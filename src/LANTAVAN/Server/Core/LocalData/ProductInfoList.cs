/*
 * Keeps a versioned, file-backed list of one product record type and decides when to fetch fresh
 * server data for it. The name of T keys the server class fetched, the version looked up in
 * ConfigAssistant, the disk file and the bundled resource. Check uses Refresh to decide whether to
 * call Fetch and, after a successful non-null fetch, records the new version only in memory, so
 * Save is needed to persist it.
 */
namespace LANTAVAN.Server.Core.LocalData
{
    using System.Collections.Generic;
    using Purchasing;
    using UnityEngine;
    using LANTAVAN.Utilities;

    /// <summary>
    ///     Generic class for holding data for products
    /// </summary>
    public class ProductInfoList<T> where T : ProductInfo
    {
        /// <summary>
        /// Filled only by deserialization or by callers; Check never writes it.
        /// </summary>
        public List<T> info;
        /// <summary>
        /// Decimal string compared as a float against the configured version; empty means never
        /// fetched.
        /// </summary>
        public string version;

        public ProductInfoList()
        {
        }

        private string ClassName { get { return typeof(T).Name; } }

        /// <summary>
        /// Example: an empty version becomes "0.00", so with a configured version of "1.02" the
        /// test 0.0 &lt; 1.02 is true and a fetch is due; once version equals the configured string
        /// it is false.
        /// </summary>
        private bool Refresh()
        {
            if (string.IsNullOrEmpty(version))
            {
                version = "0.00";
            }

            return float.Parse(version) < float.Parse(ConfigAssistant.ProductInfoVersion(ClassName));
        }

        public void Check<T2>(System.Action<ServerResult<List<T2>>> callback) where T2 : ServerData.ProductInfo
        {
            var result = new ServerResult<List<T2>>();
            if (Refresh())
            {
                Fetch<T2>(ClassName, (checkResult) =>
                    {
                        if (checkResult.isSuccessful)
                        {
                            if (checkResult.payload != null)
                            {
                                version = ConfigAssistant.ProductInfoVersion(ClassName);
                                result = checkResult;
                            }
                            else
                            {
                                // A successful fetch without a payload leaves version unchanged,
                                // so the next Check fetches again.
                                result = new ServerResult<List<T2>>(Constants.NULL_PAYLOAD_RESULT, new List<T2>());
                            }
                        }
                        else
                        {
                            result = checkResult;
                        }

                        if (callback != null)
                        {
                            callback(result);
                        }
                    });
            }
            else
            {
                // When no fetch is due the callback still runs, with success and a null payload,
                // which is how callers tell up to date apart from fetched data.
                result.isSuccessful = true;
                result.payload = null;
                if (callback != null)
                {
                    callback(result);
                }
            }
        }

        /// <summary>
        /// 				Gets the server objects asynchronously, not dependent on cache
        /// </summary>
        /// <param name="className">Class name.</param>
        /// <param name="callback">Callback.</param>
        private void Fetch<T2>(string className, System.Action<ServerResult<List<T2>>> callback) where T2 : ServerData.ProductInfo
        {
            // Offline, the callback runs at once, synchronously, with the no-connection result and
            // an empty list.
            if (Reachability.IsReachable(false))
            {
                ApiAssistant.FetchServerObjects<T2>(className, "objectId", string.Empty, (result) =>
                    {
                        if (result.isSuccessful)
                        {
                            var data = result.payload;
                            var r = new ServerResult<List<T2>>(true, data, string.Empty, string.Empty);
                            if (callback != null)
                            {
                                callback(r);
                            }
                        }
                        else
                        {
                            var r = new ServerResult<List<T2>>(false, null, result.statusCode, result.error);
                            if (callback != null)
                            {
                                callback(r);
                            }
                        }
                    }, 10, 1000, string.Empty);
            }
            else
            {
                if (callback != null)
                {
                    callback(new ServerResult<List<T2>>(Constants.NO_CONNECTION_RESULT, new List<T2>()));
                }
            }
        }

        public void Save(bool secure)
        {
            // The file name is the type name plus .txt, e.g. ConsumableProductInfo.txt; with
            // secure set the serialized text is transformed before writing, so Load must use the
            // same flag.
            FileIO.WriteToDisk(secure ? Obfuscator.Obfuscate(FileIO.SerializeToString(this)) : FileIO.SerializeToString(this), ClassName + ".txt", string.Empty);
        }

        /// <summary>
        /// Returns a new instance rather than filling this one, falling back from the saved file to
        /// the Products/&lt;type name&gt; text asset and then to an empty list.
        /// </summary>
        public ProductInfoList<T> Load(bool secure)
        {
            if (FileIO.FileExists(ClassName + ".txt", string.Empty))
            {
                return secure ? FileIO.Deserialize<ProductInfoList<T>>(Obfuscator.DeObfuscate(FileIO.ReadFromDisk<string>(ClassName + ".txt", string.Empty))) : FileIO.Deserialize<ProductInfoList<T>>(FileIO.ReadFromDisk<string>(ClassName + ".txt", string.Empty));
            }
            var productResource = Resources.Load<TextAsset>("Products/" + ClassName);
            if (productResource != null)
            {
                // The bundled asset goes through the same secure step, so it must be stored in the
                // form that matches the flag.
                return secure ? FileIO.Deserialize<ProductInfoList<T>>(Obfuscator.DeObfuscate(productResource.text)) : FileIO.Deserialize<ProductInfoList<T>>(productResource.text);
            }

            return new ProductInfoList<T>();
        }
    }
}
