/*
 * Holds one restaurant layout: a list of products in fixed slots plus its size and worth. Each
 * named property maps to one list index, from Theme at 0 to MaitreD at 8. Reading a slot the list
 * does not reach yields the catalog product whose id sits at the same index of the initial
 * configuration. Writing a slot goes straight into the list.
 */
using System.Collections.Generic;
using UnityEngine;
using LANTAVAN.Server;

namespace RestaurantBuilding
{
    public class RestaurantData {

        /// <summary>
        /// Slot order matters: index 0 Theme, 1 Floor, 2 Windows, 3 Lights, 4 Tables, 5 Foreground,
        /// 6 Background, 7 Feature, 8 MaitreD.
        /// </summary>
        public List<RestaurantProduct> activeProducts;

        public int size;

        public int worth;
        /// <summary>
        /// Keeps the caller's list itself rather than a copy, so the slot setters change that same
        /// list; RestaurantEditor builds a fresh list before editing for this reason.
        /// </summary>
        public RestaurantData(List<RestaurantProduct> rContents, int rSize, int rWorth)
        {
            activeProducts = rContents;
            size = rSize;
            worth = rWorth;
        }
        /// <summary>
        /// The setter needs the list to already reach this index, since List's indexer throws for
        /// an index at or past Count; it never appends.
        /// </summary>
        public RestaurantProduct Theme { get
            {
                if(activeProducts.Count > 0)
                {
                    return activeProducts[0];
                }
                
                return GetDefaultproduct(Constants.INTIAL_RESTAURANT_CONFIGURATION[0]);
            }
            set { activeProducts[0] = value; }}
        public RestaurantProduct Floor { get
            {
                if(activeProducts.Count > 1)
                {
                    return activeProducts[1];
                }

                return GetDefaultproduct(Constants.INTIAL_RESTAURANT_CONFIGURATION[1]);
            }
            set { activeProducts[1] = value; }}
        public RestaurantProduct Windows { get
            {
                if(activeProducts.Count > 2)
                {
                    return activeProducts[2];
                }

                return GetDefaultproduct(Constants.INTIAL_RESTAURANT_CONFIGURATION[2]);
            }
            set { activeProducts[2] = value; }}
        public RestaurantProduct Lights { get
            {
                if(activeProducts.Count > 3)
                {
                    return activeProducts[3];
                }

                return GetDefaultproduct(Constants.INTIAL_RESTAURANT_CONFIGURATION[3]);
            }
            set { activeProducts[3] = value; }}
        public RestaurantProduct Tables { get
            {
                if(activeProducts.Count > 4)
                {
                    return activeProducts[4];
                }

                return GetDefaultproduct(Constants.INTIAL_RESTAURANT_CONFIGURATION[4]);
            }
            set { activeProducts[4] = value; }}
        public RestaurantProduct Foreground { get
            {
                if (activeProducts.Count > 5)
                {
                    return activeProducts[5];
                }

                return GetDefaultproduct(Constants.INTIAL_RESTAURANT_CONFIGURATION[5]);
            }
            set { activeProducts[5] = value; }}
        /// <summary>
        /// With six products in the list, Count is 6, so this getter falls back to configuration
        /// entry 6 on every read; the default is never stored back into the list.
        /// </summary>
        public RestaurantProduct Background { get
            {
                if (activeProducts.Count > 6)
                {
                    return activeProducts[6];
                }

                return GetDefaultproduct(Constants.INTIAL_RESTAURANT_CONFIGURATION[6]);
            }
            set { activeProducts[6] = value; }}
        public RestaurantProduct Feature { get
            {
                if (activeProducts.Count > 7)
                {
                    return activeProducts[7];
                }

                return GetDefaultproduct(Constants.INTIAL_RESTAURANT_CONFIGURATION[7]);
            }
            set { activeProducts[7] = value; }}
        public RestaurantProduct MaitreD { get
            {
                if (activeProducts.Count > 8)
                {
                    return activeProducts[8];
                }

                return GetDefaultproduct(Constants.INTIAL_RESTAURANT_CONFIGURATION[8]);
            }
            set { activeProducts[8] = value; }}

        /// <summary>
        /// Looks up the default by id in the product catalog, typed as RestaurantProduct.
        /// </summary>
        RestaurantProduct GetDefaultproduct(string id)
        {
            RestaurantProduct result = Purchasing.ProductList.GetProduct<RestaurantProduct>(id);
            return result;
        }
    }
}
