/*
 * Local product record for a restaurant item, adding country code, value, tier and category text
 * to the shared product fields.
 */
namespace LANTAVAN.Server.Core.LocalData
{
    using System;

    [Serializable]
    public class RestaurantProductInfo : ProductInfo
    {
        public RestaurantProductInfo()
        {
        }

        /// <summary>
        /// Passes null store ids, which the base turns into an empty list, and an empty name;
        /// prices and stores are kept by reference.
        /// </summary>
        public RestaurantProductInfo(string id, System.Collections.Generic.List<string> prices, System.Collections.Generic.List<string> stores, string countryCode, int value, int tier, string categoryData)
            : base(id, null, string.Empty, prices, stores)
        {
            CountryCode = countryCode;
            Value = value;
            Tier = tier;
            CategoryData = categoryData;
        }

        /// <summary>
        /// The base copies identity and lists; these four scalars are then assigned directly.
        /// </summary>
        public RestaurantProductInfo(ServerData.RestaurantProductInfo serverInfo) :
            base(serverInfo)
        {
            CountryCode = serverInfo.CountryCode;
            Value = serverInfo.Value;
            Tier = serverInfo.Tier;
            CategoryData = serverInfo.CategoryData;
        }

        public string CountryCode { get; set; }

        public int Value { get; set; }

        public int Tier { get; set; }

        public string CategoryData { get; set; }
    }
}
