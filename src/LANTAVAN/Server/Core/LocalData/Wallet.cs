/*
 * Local wallet holding premium and standard currency counts, whose setters set IsChanged, plus a
 * set of durable purchases and lists of fiat and virtual receipts copied from the server record.
 */
namespace LANTAVAN.Server.Core.LocalData
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public class Wallet : LocalObject
    {
        [SerializeField]
        private int _premCurrency;
        [SerializeField]
        private int _stdCurrency;

        public Wallet()
        {
        }

        /// <summary>
        /// Currencies go through the setters, so a new instance starts with IsChanged true; the
        /// collections are not tracked by the flag at all.
        /// </summary>
        public Wallet(ServerData.Wallet serverWallet)
        {
            Translate(serverWallet);
            PremCurrency = serverWallet.PremCurrency;
            StdCurrency = serverWallet.StdCurrency;
            // A HashSet drops duplicate purchase ids from the server list; null becomes an empty
            // set.
            DurablePurchases = serverWallet.DurablePurchases != null ?
                               new HashSet<string>(serverWallet.DurablePurchases) : new HashSet<string>();
            FiatReceipts = serverWallet.FiatReceipts != null ?
                           new List<string>(serverWallet.FiatReceipts) : new List<string>();
            VirtualReceipts = serverWallet.VirtualReceipts != null ?
                              new List<string>(serverWallet.VirtualReceipts) : new List<string>();
        }

        public int PremCurrency
        {
            get
            {
                return _premCurrency;
            }

            // Any int is accepted, negatives included, and no comparison with the old value is
            // made.
            set
            {
                IsChanged = true;
                _premCurrency = value;
            }
        }

        public int StdCurrency
        {
            get
            {
                return _stdCurrency;
            }

            set
            {
                IsChanged = true;
                _stdCurrency = value;
            }
        }

        public HashSet<string> DurablePurchases { get; set; }

        public List<string> FiatReceipts { get; set; }

        public List<string> VirtualReceipts { get; set; }
    }
}
