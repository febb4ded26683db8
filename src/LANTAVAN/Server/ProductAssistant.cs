/*
 * Keeps four product catalogues (durable, consumable, composite and restaurant) in memory and
 * refreshes them from the server on request. Each catalogue is loaded from local storage when the
 * class is first used. CheckForUpdates starts four independent checks. Each reply may arrive in
 * any order; it may replace and save its catalogue, then passes through HandleResult into
 * FinishFetch, which counts replies in shared static counters. Once all four have replied, the
 * stored callback receives one combined result.
 */
using System;
using System.Collections.Generic;
using LANTAVAN.Server.Core.LocalData;
using LANTAVAN.Utilities;
using ServerData = LANTAVAN.Server.Core.ServerData;
using UnityEngine;

namespace LANTAVAN.Server
{
	public static class ProductAssistant
	{
		private const bool _SECURE = true;
		/// <summary>
		/// Static initializers run once, on first access to the class, so each list holds its
		/// stored data before any server check starts.
		/// </summary>
		public static readonly ProductInfoList<DurableProductInfo> DurableProductInfo = new ProductInfoList<DurableProductInfo>().Load(true);
		public static readonly ProductInfoList<ConsumableProductInfo> ConsumableProductInfo = new ProductInfoList<ConsumableProductInfo>().Load(true);
		public static readonly ProductInfoList<CompositeProductInfo> CompositeProductInfo = new ProductInfoList<CompositeProductInfo>().Load(true);
		public static readonly ProductInfoList<RestaurantProductInfo> RestaurantProductInfo = new ProductInfoList<RestaurantProductInfo>().Load(true);

		/// <summary>
		/// Only one pending caller is kept. Calling CheckForUpdates again before all four replies
		/// arrive replaces it and resets the counters below, and replies still in flight from the
		/// earlier call are then counted against the new one.
		/// </summary>
		private static Action<ServerResult<bool>> _callback;
		private static Action<ServerResult<List<ServerData.CompositeProductInfo>>> CheckCompositeInfoCallback;
		private static Action<ServerResult<List<ServerData.ConsumableProductInfo>>> CheckConsumableInfoCallback;
		private static Action<ServerResult<List<ServerData.DurableProductInfo>>> CheckDurableInfoCallback;
		private static Action<ServerResult<List<ServerData.RestaurantProductInfo>>> CheckRestaurantInfoCallback;

		private static int _callbacksFailed = 0;
		private static int _callbacksReceived = 0;
		private static int _callbacksExpected = 0;
		private static bool _refreshedProducts = false;

		public static void CheckForUpdates(Action<ServerResult<bool>> callback)
		{
			if (Log.Validate(Log.Type.Server, Log.Verbosity.Entry))
				UnityEngine.Debug.Log("ProductAssistant : CheckForUpdates()");

			_callback = callback;
			_callbacksFailed = 0;
			_callbacksReceived = 0;
			// Must equal the number of Check calls below, because FinishFetch fires the callback
			// when the received count reaches this value.
			_callbacksExpected = 4;
			_refreshedProducts = false;

			CompositeProductInfo.Check<ServerData.CompositeProductInfo>(result =>
			{
				// A failed or empty reply leaves the existing list and its saved copy untouched. A
				// successful one rebuilds the list from scratch, so entries the server no longer
				// sends are dropped.
				if (result.isSuccessful && result.payload != null)
				{
					CompositeProductInfo.info = new List<CompositeProductInfo>();
					for (int i = 0; i < result.payload.Count; i++)
					{
						CompositeProductInfo.info.Add(new CompositeProductInfo(result.payload[i]));
					}
					CompositeProductInfo.Save(true);
				}
				// Set whether or not this reply succeeded; the consumable handler below sets it
				// only on success.
				_refreshedProducts = true;
				// Reduces the typed reply to an untyped ServerResult, since HandleResult reads
				// only its success flag, status code and error.
				HandleResult(new ServerResult().Populate<List<ServerData.CompositeProductInfo>>(result));
			});

			ConsumableProductInfo.Check<ServerData.ConsumableProductInfo>(result =>
			{
				if (result.isSuccessful && result.payload != null)
				{
					ConsumableProductInfo.info = new List<ConsumableProductInfo>();
					for (int i = 0; i < result.payload.Count; i++)
					{
						ConsumableProductInfo.info.Add(new ConsumableProductInfo(result.payload[i]));
					}

					_refreshedProducts = true;
					ConsumableProductInfo.Save(true);
				}

				HandleResult(new ServerResult().Populate<List<ServerData.ConsumableProductInfo>>(result));
			});

			DurableProductInfo.Check<ServerData.DurableProductInfo>(result =>
			{
				if (result.isSuccessful && result.payload != null)
				{
					DurableProductInfo.info = new List<DurableProductInfo>();
					for (int i = 0; i < result.payload.Count; i++)
					{
						DurableProductInfo.info.Add(new DurableProductInfo(result.payload[i]));
					}
					DurableProductInfo.Save(true);
				}
				_refreshedProducts = true;
				HandleResult(new ServerResult().Populate<List<ServerData.DurableProductInfo>>(result));
			});

			RestaurantProductInfo.Check<ServerData.RestaurantProductInfo>(result =>
			{
				if (result.isSuccessful && result.payload != null)
				{
					RestaurantProductInfo.info = new List<RestaurantProductInfo>();
					for (int i = 0; i < result.payload.Count; i++)
					{
						RestaurantProductInfo.info.Add(new RestaurantProductInfo(result.payload[i]));
					}
					RestaurantProductInfo.Save(true);
				}
				_refreshedProducts = true;
				HandleResult(new ServerResult().Populate<List<ServerData.RestaurantProductInfo>>(result));
			});
		}

		private static void HandleResult(ServerResult result)
		{
			// A failure is counted but does not stop the other checks, and every reply, failed or
			// not, still reaches FinishFetch.
			if (!result.isSuccessful)
			{
				_callbacksFailed++;
				UnityEngine.Debug.LogError(
					$"ProductAssistant - Failed to check for updates: {result.statusCode} : {result.error}");
			}

			FinishFetch();
		}

		private static void FinishFetch()
		{
			_callbacksReceived++;
			// Example: with 4 expected, the fourth reply triggers the callback. If one of the four
			// failed, _callbacksFailed is 1, so the caller gets false with status "-1", even
			// though the other three lists were updated and saved.
			if (_callbacksReceived >= _callbacksExpected && _callback != null)
			{
				_callback.Invoke(_callbacksFailed > 0
					? new ServerResult<bool>(false, false, "-1", "One or more product lists failed to update")
					: new ServerResult<bool>(true, _refreshedProducts, string.Empty, string.Empty));
			}
		}
	}
}
