/*
 * Holds one purchase's details, stamped with the server's UTC time at creation, and can shorten
 * itself to a compact log line.
 */
using UnityEngine;
using System;

namespace Purchasing
{
    /// <summary>
    /// Used to store purchase data.
    /// </summary>
    public class Receipt
    {
        public string productId;
        public DateTime datePurchased;
        public string price;
        public Currency currency;
        public string error;
        public string signature;
        public string storeReciept;
        
        public Receipt(string id, string price, Currency currency, string error = "", string storeReciept = "")
        {
            this.productId = id;
            this.price = price;
            this.currency = currency;
            // Uses the network manager's server clock rather than the device clock.
            this.datePurchased = BraleTix.Net.NetManager.Instance.ServerTimeUTC;
            this.error = error;
            this.storeReciept = storeReciept;
        }

        public string Compress()
        {
            // Only the date part is kept, the error is cut to 20 characters and the store receipt
            // to 10.
            return string.Format("id:{0},date:{1},err:{2},store:{3}",
                productId, datePurchased.ToShortDateString(), Sample(error, 20), Sample(storeReciept, 10));
        }

        public string Sample(string input, int chars)
        {
            if(string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }

            if(input.Length < chars)
            {
                return input;
            }

            // Inputs at least chars long are cut, so Sample("abcdefghijkl", 10) gives
            // "abcdefghij"; shorter inputs are returned whole.
            return input.Substring(0, chars);
        }
    }
}
