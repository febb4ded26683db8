/*
 * Local product record that adds a contents list, an integer Duration and an Expiration list to
 * the shared product fields, filled from explicit values or copied from the server type.
 */
namespace LANTAVAN.Server.Core.LocalData
{
    using System;
    using System.Collections.Generic;

    public class CompositeProductInfo : ProductInfo
    {

        public CompositeProductInfo()
        {
        }

        /// <summary>
        /// The showAfterSale argument lands in Expiration, and these lists are kept by reference,
        /// so a null stays null here.
        /// </summary>
        public CompositeProductInfo(String productId, String name, List<String> prices, List<String> stores, List<String> contents, int duration, List<String> showAfterSale, List<string> storeIds = null)
            : base(productId, storeIds, name, prices, stores)
        {
            Contents = contents;
            Duration = duration;
            Expiration = showAfterSale;
        }

        public CompositeProductInfo(ServerData.CompositeProductInfo serverInfo) :
            base(serverInfo)
        {
            // Copied into new lists, with a null server list turned into an empty one.
            Contents = serverInfo.Contents != null ?
                      new List<string>(serverInfo.Contents) : new List<string>();
            Duration = serverInfo.Duration;
            Expiration = serverInfo.Expiration != null ?
                         new List<string>(serverInfo.Expiration) : new List<string>();
        }

        public List<String> Contents { get; set; }

        public int Duration { get; set; }


        public List<String> Expiration { get; set; }
    }
}
