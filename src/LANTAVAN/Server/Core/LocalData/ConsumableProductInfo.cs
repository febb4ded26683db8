/*
 * Local product record adding a Quantity count to the shared product fields, set from explicit
 * values or copied from the matching server type.
 */
namespace LANTAVAN.Server.Core.LocalData
{
    using System;
    using System.Collections.Generic;

    public class ConsumableProductInfo : ProductInfo
    {
        /// <summary>
        /// storeIds is optional; ProductInfo turns a null into an empty list.
        /// </summary>
        public ConsumableProductInfo(String productId, String name, int quantity, List<String> prices, List<String> stores, List<string> storeIds = null)
            : base(productId, storeIds, name, prices, stores)
        {
            this.Quantity = quantity;
        }

        public ConsumableProductInfo()
        {
        }

        public ConsumableProductInfo(ServerData.ConsumableProductInfo serverInfo) : base(serverInfo)
        {
            Quantity = serverInfo.Quantity;
        }

        public int Quantity { get; set; }
    }
}
