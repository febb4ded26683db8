/*
 * Server object for the Parse class Wallet, holding premium and standard currency amounts, a list
 * of durable purchases and two receipt lists. It is filled from a LocalData Wallet either by the
 * constructor or by Populate, which set the same five properties in the same way.
 */
using Parse;
using System;
using System.Collections.Generic;

namespace LANTAVAN.Server.Core.ServerData
{
    [ParseClassName( "Wallet" )]
    public class Wallet : ServerObject
    {
        public Wallet()
        {
        }

        // NOTE: This is the preferred way of populating a server wallet
        public Wallet( LANTAVAN.Server.Core.LocalData.Wallet localWallet )
        {
            PremCurrency = localWallet.PremCurrency;
            StdCurrency = localWallet.StdCurrency;
            // DurablePurchases gets a new List built from the local one, while the receipt lists
            // are handed over as they are.
            DurablePurchases = new List<String>( localWallet.DurablePurchases );
            FiatReceipts = localWallet.FiatReceipts;
            VirtualReceipts = localWallet.VirtualReceipts;
        }

        // ===========================================================================
        #region POCO Properties Definition
        // ===========================================================================

        [ParseFieldName( "premCurrency" )]
        public int PremCurrency
        {
            get { return GetProperty<int>( "PremCurrency" ); }
            // The setters pass the type argument explicitly, and each getter and setter pair
            // shares the same key.
            set { SetProperty<int>( value , "PremCurrency" ); }
        }

        [ParseFieldName( "stdCurrency" )]
        public int StdCurrency
        {
            get { return GetProperty<int>( "StdCurrency" ); }
            set { SetProperty<int>( value , "StdCurrency" ); }
        }

        [ParseFieldName( "durablePurchases" )]
        public IList<String> DurablePurchases
        {
            get { return GetProperty<IList<String>>( "DurablePurchases" ); }
            set { SetProperty<IList<String>>( value , "DurablePurchases" ); }
        }

        [ParseFieldName( "fiatReceipts" )]
        public IList<String> FiatReceipts
        {
            get { return GetProperty<IList<String>>( "FiatReceipts" ); }
            set { SetProperty<IList<String>>( value , "FiatReceipts" ); }
        }

        [ParseFieldName( "virtualReceipts" )]
        public IList<String> VirtualReceipts
        {
            get { return GetProperty<IList<String>>( "VirtualReceipts" ); }
            set { SetProperty<IList<String>>( value , "VirtualReceipts" ); }
        }
        #endregion

        /// <summary>
        /// Refreshes an existing server wallet in place; it must stay in step with the converting
        /// constructor, since both copy the same fields.
        /// </summary>
        public void Populate( LANTAVAN.Server.Core.LocalData.Wallet localWallet )
        {
            PremCurrency = localWallet.PremCurrency;
            StdCurrency = localWallet.StdCurrency;
            DurablePurchases = new List<String>( localWallet.DurablePurchases );
            FiatReceipts = localWallet.FiatReceipts;
            VirtualReceipts = localWallet.VirtualReceipts;
        }
    }
}
