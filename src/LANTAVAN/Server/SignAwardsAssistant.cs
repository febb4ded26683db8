/*
 * Caches sign-award rows fetched from the server and returns the award for a given sign id as a
 * SignAwardsLocal. LoadSignAwards fills the row cache asynchronously, and SignAward reads it,
 * building and caching one award at a time.
 */
using System.Collections.Generic;
using System;
using LANTAVAN.Server.Core.ServerData;
using LANTAVAN.Server.Core.LocalData;

namespace LANTAVAN.Server
{
	public class SignAwardsAssistant
	{
		private static List<SignAwardsServer> _signAwardsServer;
		private static SignAwardsLocal _signAward;

		/// <summary>
		/// Sign award for the given signId
		/// </summary>
		public static SignAwardsLocal SignAward(int signId)
		{
			// Cache hit when the last award built has the same id; any other id rebuilds it.
			if (_signAward == null || _signAward.SignId != signId)
			{

				if (_signAwardsServer == null)
				{
					// The load is asynchronous, so this call returns the previously cached award
					// (null on first use). A later call finds the rows and builds the award.
					LoadSignAwards (null);
				} 
				else {
					_signAward = null;
					for (int i = 0; i < _signAwardsServer.Count; i++) 
					{
						

						// A row must match both the id and this device's platform. If several
						// match, the last one wins; if none does, _signAward stays null.
						if (_signAwardsServer[i].SignId == signId && _signAwardsServer[i].PlatOS == Constants.PhoneOS) 
						{
							_signAward = new SignAwardsLocal( _signAwardsServer [i]);
						}
					}
				
				}

			}

			return _signAward;
		}


		/// <summary>
		/// Load all sign awards from  scheme.
		/// </summary>
		/// <param name="callback">Callback method with ServerResult param</param>
		public static void LoadSignAwards(Action<ServerResult> callback)
		{
			string tableName = "SignAwards";
			string key = "platOS";
			// Formatted with "D", this sends the string "1" as the platOS filter value.
			byte platOID = 1;
			ApiAssistant.FetchServerObjects<SignAwardsServer>(tableName, key, platOID.ToString("D"), (fetchResult) =>
			{
				if (fetchResult.isSuccessful)
				{
					_signAwardsServer = new List<SignAwardsServer>( fetchResult.payload);
				}
				else
					UnityEngine.Debug.LogWarning(
						$"GetSignAwards - Failed to Get Sign Awards , {fetchResult.statusCode} : {fetchResult.error}");
				if (callback != null)
					callback(new ServerResult(fetchResult.isSuccessful, fetchResult.statusCode, fetchResult.error));
			}, 10, 100, string.Empty);
		}

	}

    public class SignAward
    {
        public int DayIndex;

        public List<SignItem> Items;
    }

    public class SignItem
    {
        public string ItemName;

        public int ItemID;

        public int ItemCount;
    }

    public class SignDemand
    {
        public int Days;

        public int ConsumeType;

        public int Consume;
    }

}
