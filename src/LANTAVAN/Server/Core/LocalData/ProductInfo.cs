/*
 * Abstract base for the local product records, holding id, name, prices, stores and store ids;
 * subclasses fill it either from explicit values or from a ServerData.ProductInfo.
 */
namespace LANTAVAN.Server.Core.LocalData
{
    using Purchasing;

    public abstract class ProductInfo : LocalObject, IProductInfo
    {

        public ProductInfo()
        {
        }

        /// <summary>
        /// Only StoreIds is defaulted here (null becomes an empty list); prices and stores are kept
        /// as passed, null included. The argument order differs from the subclass constructors,
        /// which pass storeIds second.
        /// </summary>
        public ProductInfo(string id, System.Collections.Generic.List<string> storeid, string name, System.Collections.Generic.List<string> prices, System.Collections.Generic.List<string> stores)
        {
            ProductId = id;
            StoreIds = storeid ?? new System.Collections.Generic.List<string>();
            Name = name;
            Prices = prices;
            Stores = stores;
        }

        public ProductInfo(ServerData.ProductInfo serverInfo)
        {
            // Translate copies ObjectId, CreatedAt and UpdatedAt; each list is then copied into a
            // new one, so the local record shares no list with the server object.
            Translate(serverInfo);
            ProductId = serverInfo.ProductId;
            StoreIds = serverInfo.StoreIds != null ?
                       new System.Collections.Generic.List<string>(serverInfo.StoreIds) : new System.Collections.Generic.List<string>();
            Name = serverInfo.Name;
            Prices = serverInfo.Prices != null ?
                     new System.Collections.Generic.List<string>(serverInfo.Prices) : new System.Collections.Generic.List<string>();
            Stores = serverInfo.Stores != null ?
                     new System.Collections.Generic.List<string>(serverInfo.Stores) : new System.Collections.Generic.List<string>();
        }

        public string ProductId { get; set; }

        public string Name { get; set; }

        public System.Collections.Generic.List<string> Prices { get; set; }

        public System.Collections.Generic.List<string> Stores { get; set; }

        public System.Collections.Generic.List<string> StoreIds { get; set; }
    }
}
