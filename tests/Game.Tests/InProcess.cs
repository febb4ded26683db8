using System;
using System.IO;
using System.Reflection;
using UserInterface.System;

namespace Game.Tests
{
	/// <summary>The boot's offline setup, shared by the in-process engine tests.</summary>
	static class InProcess
	{
		/// <summary>Before any test of this process: .NET reads http_proxy once, at the first web call (UserLogAssistant's), so it is set first.</summary>
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void NoWeb() { Environment.SetEnvironmentVariable("http_proxy", HostRun.NoWeb); }

		/// <summary>A fresh data folder for the game's files, the game's assets, and a game server address that nothing answers.</summary>
		public static void OfflineData(string dir)
		{
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
			Environment.SetEnvironmentVariable("GAME_ASSETS", Path.Combine(HostRun.RepoRoot, "Assets"));
			Environment.SetEnvironmentVariable("CHEF_SERVER", "127.0.0.1:" + HostRun.FreePort());
		}

		/// <summary>The boot's first step: the store's contract, which the biller and the bank bind to (Store is internal to the game).</summary>
		public static void StoreContract()
		{
			var store = typeof(Purchasing.ProductList).Assembly.GetType("Purchasing.Store");
			if (store.GetProperty("Contract").GetValue(null) == null) store.GetMethod("Init").Invoke(null, new object[] { new Purchasing.PurchaseContract() });
		}

		/// <summary>The object the boot puts in the scene to tell whether the game's servers can be reached.</summary>
		public static void Reachability()
		{
			var reachability = new UnityEngine.GameObject("Reachability");
			reachability.AddComponent(UnityEngine.Internal.PrefabLoader.FindType("InternetReachabilityVerifier"));
			reachability.AddComponent<LANTAVAN.Utilities.Reachability>();
		}

		/// <summary>An empty scene: no objects, no main canvas held by the game, no popups queued or open.</summary>
		public static void FreshScene()
		{
			UnityEngine.Internal.EngineLoop.Reset();
			typeof(PopupMachine).Assembly.GetType("UserInterface.System.MainCanvas").GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			foreach (var name in new[] { "_popupBuffer", "_concurrentBuffer", "_activePopups" })
			{
				var list = typeof(PopupMachine).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				list.GetType().GetMethod("Clear").Invoke(list, null);
			}
		}
	}
}
