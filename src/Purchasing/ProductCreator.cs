using UnityEngine;
using System.Collections.Generic;
using System;

namespace Purchasing
{
    /// <summary>
    /// Empty base class for various types of creators to derive from
    /// </summary>
    public abstract class ProductCreator
    {
        protected const int DEFAULT_NON_ORDERED_VAL = 100000;

        /// <summary>
        /// Creates the product from the passed in product info
        /// </summary>
        public abstract Product CreateProduct<T>(T productInfo) where T : IProductInfo;

        /// <summary>
        /// Gets the stores and their orders
        /// </summary>
        public virtual Dictionary<string, int> GetStoreOrders(IProductInfo productInfo)
        {
            var orders = ParseToDictionary(productInfo.Stores, DEFAULT_NON_ORDERED_VAL);
            return orders;
        }

        /// <summary>
        /// Splits the Id by '.' and tries to retrieve value at index.
        /// (EG: "iphone.4.16gig.1.09" -> GetIdSegment("~",3); return "1"
        /// Returns empty if index doesnt exist
        /// </summary>
        protected string GetIdSegment(string productId, int segment)
        {
            if(string.IsNullOrEmpty(productId))
            {
                return string.Empty;
            }

            string[] ids = productId.Split('.');
            if(ids.Length > segment)
            {
                return ids[segment];
            }
            return string.Empty;
        }

        /// <summary>
        /// Retrieves an iteger from the last segment in an ID path
        /// (EG: "iphone.4.16gig.1.09" -> GetIdNum("~"); return 9;
        /// </summary>
        protected int GetIdNum(string productId)
        {
            if(string.IsNullOrEmpty(productId))
            {
                return 0;
            }

            string[] ids = productId.Split('.');
            string lastId = ids[ids.Length - 1];
            int num = 0;
            Int32.TryParse(lastId, out num);
            return num;
        }

        public string GetStoreId(List<string> storeIds)
        {
            var ids = GetStoreIds(storeIds);
            if (ids.Count == 0)
            {
                return string.Empty;
            }
            return ids[0].Value;
        }

        public List<KeyValuePair<string, string>> GetStoreIds(List<string> storeIds)
        {
            var result = new List<KeyValuePair<string, string>>();
            if (storeIds == null)
            {
                return result;
            }
            for (int i = 0; i < storeIds.Count; i++)
            {
                if (!storeIds[i].Contains("("))
                {
                    result.Add(new KeyValuePair<string, string>(string.Empty, storeIds[i]));
                }
                else
                {
                    var split = storeIds[i].Split('(');
                    string val = split[0];
                    string key = split[split.Length - 1].Split(')')[0];
                    result.Add(new KeyValuePair<string, string>(key, val));
                }
            }
            return result;
        }

        /// <summary>
        /// Parsed a list of strings to a dictionary. A key of 'money' with an index of 0 will parse to [money, 0]
        /// </summary>
        protected Dictionary<string, int> ParseToDictionary(List<string> stores, int defaultVal)
        {
            var result = new Dictionary<string, int>();
            if (stores == null)
            {
                return result;
            }

            for(int i = 0; i < stores.Count; i++)
            {
                if (!stores[i].Contains("("))
                {
                    result.Add(stores[i], defaultVal);
                }
                else
                {
                    var split = stores[i].Split('(');
                    string val = split[0];
                    string key = split[split.Length - 1].Split(')')[0];
                    int valueOfKey = defaultVal;
                    if (!Int32.TryParse(key, out valueOfKey))
                    {
                        valueOfKey = defaultVal;
                    }
                    result.Add(val, valueOfKey);
                }
            }

            return result;
        }

        protected Dictionary<T, int> ParseToEnumDict<T>(List<string> input, int defaultVal = 0)
        {
            var result = new Dictionary<T, int>();
            if (input == null)
            {
                return result;
            }

            var raw = ParseToDictionary(input, defaultVal);
            foreach (var condition in raw)
            {
                T val;
                try
                {
                    val = (T)Enum.Parse(typeof(T), condition.Key);
                }
                catch (Exception)
                {
                    Debug.LogError("Couldn't parse condition: " + condition.Key);
                    val = default(T);
                }
                result.Add(val, condition.Value);
            }
            return result;
        }
    }
}
