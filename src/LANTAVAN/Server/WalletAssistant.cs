/*
 * Wraps the current user's wallet with static accessors and recording helpers. Every member goes
 * through UserAssistant.User.Wallet, so a user must be loaded first. The Add methods change the
 * wallet and then call NewChanges to mark it as modified.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LANTAVAN.Server.Core.LocalData;
using LANTAVAN.Utilities;

namespace LANTAVAN.Server
{
	/// <summary>
	/// Wallet 账本
	/// </summary>
	public static class WalletAssistant
	{
		/// <summary>
		/// 账本
		/// </summary>
		private static Wallet Wallet { get { return UserAssistant.User.Wallet; } }
		
		/// <summary>
		/// 钻石数量
		/// </summary>
		public static int PremCurrency { get { return Wallet.PremCurrency; } 
			// The setter only writes the value and does not call NewChanges.
			set { Wallet.PremCurrency = value; } }
		
		/// <summary>
		/// 金币数量
		/// </summary>
		public static int StdCurrency { get { return Wallet.StdCurrency; } 
			set { Wallet.StdCurrency = value; } }
		
		/// <summary>
		/// 付费记录
		/// </summary>
		public static HashSet<string> DurablePurchases { get { return Wallet.DurablePurchases; } }
		
		/// <summary>
		/// 获得收据
		/// </summary>
		public static List<string> FiatReceipts { get { return Wallet.FiatReceipts; } }
		
		/// <summary>
		/// 记录付费记录
		/// </summary>
		public static void AddDurablePurchase(string product)
		{
			// Each durable product is recorded once; a repeat is ignored and warns only when
			// wallet warning logging is enabled.
			if (Wallet.DurablePurchases.Contains(product))
			{
				if( Log.Validate( Log.Type.Wallet, Log.Verbosity.Warning ) )
					Debug.LogWarning("A durable product was added that already has been recorded");
				
				return;
			}
			
			Wallet.DurablePurchases.Add(product);
			UserAssistant.User.Wallet.NewChanges();
		}
		
		/// <summary>
		/// 添加收据
		/// </summary>
		public static void AddFiatReceipt(string receipt)
		{
			// Receipts are appended with no duplicate check, so the same receipt can appear twice.
			Wallet.FiatReceipts.Add(receipt);
			UserAssistant.User.Wallet.NewChanges();
		}
		
		/// <summary>
		/// 添加虚拟类收据
		/// </summary>
		/// <param name="receipt"></param>
		public static void AddVirtualReceipt(string receipt)
		{
			Wallet.VirtualReceipts.Add(receipt);
			UserAssistant.User.Wallet.NewChanges();
		}

	}
}
