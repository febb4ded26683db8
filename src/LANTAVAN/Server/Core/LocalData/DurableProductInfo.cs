/*
 * Local product record that adds a list of unlock conditions to the shared product fields, set
 * only by its constructors since the setter is private.
 */
namespace LANTAVAN.Server.Core.LocalData
{
    using System;
    using System.Collections.Generic;

    public class DurableProductInfo : ProductInfo
    {
        public DurableProductInfo()
        {
        }

        /// <summary>
        /// The unlock list is stored by reference; the server constructor instead copies it and
        /// swaps null for an empty list.
        /// </summary>
        public DurableProductInfo(String productId, String name, List<String> prices, List<String> stores, List<String> unlock, List<string> storeIds = null)
            : base(productId, storeIds, name, prices, stores)
        {
            this.UnlockConditions = unlock;
        }

        public DurableProductInfo(ServerData.DurableProductInfo serverInfo) :
            base(serverInfo)
        {
            UnlockConditions = serverInfo.UnlockConditions != null ?
                               new List<string>(serverInfo.UnlockConditions) : new List<string>();
        }

        public List<String> UnlockConditions { get; private set; }

    }
}
