using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LANTAVAN.Server;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;
using ServerUser = LANTAVAN.Server.Core.ServerData.User;

namespace Game.Tests
{
	/// <summary>The player kept on the Parse stand-in's server, online: a save conflict, the save as a level ends, the user logs. Frames run in real time.</summary>
	public class ParseTests
	{
		static JObject Store(HostRun run) { return JObject.Parse(File.ReadAllText(run.ParseFile)); }

		static string PlayerId(HostRun run)
		{
			return (string)JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "FenreNixPlayer.json")))["userid"];
		}

		static IEnumerable<JObject> Rows(JObject store, string className)
		{
			return (store["classes"][className] as JObject)?.Properties().Select(p => (JObject)p.Value) ?? Enumerable.Empty<JObject>();
		}

		static JObject GameStateOf(JObject store, string socialId)
		{
			var user = Rows(store, "_User").Single(u => (string)u["socialNetworkId"] == socialId);
			return (JObject)store["classes"]["GameState"][(string)user["gameState"]["objectId"]];
		}

		static void SetProgress(JObject gameState, int levels, int patrons)
		{
			gameState["scores"] = new JArray(Enumerable.Repeat(100, levels));
			gameState["stars"] = new JArray(Enumerable.Repeat(1, levels));
			gameState["restaurantValue"] = patrons;
		}

		static void CopyDir(string from, string to)
		{
			if (Directory.Exists(to)) Directory.Delete(to, true);
			Directory.CreateDirectory(to);
			foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
		}

		const string Grid = "UI/Canvas/Panel/Ui_Landing(Clone)/Map/Content/Panel0/Postcard/Grid/";

		[Fact]
		public void SaveConflictOffersCloudOrLocalAndEachChoiceKeepsWhatItSays()
		{
			using (var a = new HostRun())
			using (var b = new HostRun())
			{
				a.StartServer();
				b.ChefServer = a.ChefServer;
				a.Play(false, HostRun.SignUp);
				File.Copy(a.ParseFile, b.ParseFile);
				b.Play(false, HostRun.SignUp);
				// Device A's account is stored newer, unlinked and 3 levels on: A's next boot takes it as its local save.
				// B's player (5 levels in the cloud) then signs in on device A.
				var store = Store(b);
				var userA = Rows(store, "_User").Single(u => (string)u["socialNetworkId"] == PlayerId(a));
				SetProgress(GameStateOf(store, PlayerId(a)), 3, 30);
				SetProgress(GameStateOf(store, PlayerId(b)), 5, 70);
				userA["socialNetworkId"] = "";
				userA["modifiedAt"] = new JObject { ["__type"] = "Date", ["iso"] = "2030-01-01T00:00:00.000Z" };
				File.WriteAllText(a.ParseFile, store.ToString());
				File.Copy(Path.Combine(b.DataDir, "FenreNixPlayer.json"), Path.Combine(a.DataDir, "FenreNixPlayer.json"), true);
				string device = a.DataDir + "-saved", server = a.ParseFile + "-saved";
				CopyDir(a.DataDir, device);
				File.Copy(a.ParseFile, server, true);
				try
				{
					foreach (var choice in new[] { "Cloud", "Local" })
					{
						CopyDir(device, a.DataDir);
						File.Copy(server, a.ParseFile, true);
						var output = a.Play(false, "wait 12", HostRun.Connect, "wait 6", "show",
							"tap UI/Canvas/Popup/UI_SaveConflict/Panel/" + choice, "wait 5", "tap UI/Canvas/Popup/UI_ConnectSuccess/Panel/Close", "wait 6",
							"tap UI/Canvas/Panel/Ui_Title/Play", "wait 6", "show");
						Assert.Contains("popups: SaveConflictPopup", output);
						Assert.Contains("Panel/Local/Levels  Text \"3\"", output);
						Assert.Contains("Panel/Cloud/Levels  Text \"5\"", output);
						Assert.Contains("Panel/Cloud/Patrons  Text \"70\"", output);
						var map = output.Substring(output.LastIndexOf("> show"));
						Assert.Contains("state: LandingState", map);
						var cloudAccount = GameStateOf(Store(a), PlayerId(b));
						if (choice == "Cloud")
						{
							// the cloud save is played here, and stays on the server as it was
							Assert.Contains(Grid + "Level(Clone)[4]  Button\n", map.Replace("\r", ""));
							Assert.Equal(5, ((JArray)cloudAccount["scores"]).Count);
						}
						else
						{
							// the device's 3 levels are played and written over the cloud account
							Assert.Contains(Grid + "Level(Clone)[2]  Button\n", map.Replace("\r", ""));
							Assert.Contains(Grid + "Level(Clone)[3]  Button (not interactable)", map);
							Assert.Equal(3, ((JArray)cloudAccount["scores"]).Count);
							Assert.Equal(30, (int)cloudAccount["restaurantValue"]);
						}
					}
				}
				finally
				{
					Directory.Delete(device, true);
					File.Delete(server);
				}
			}
		}

		[Fact]
		public void LeavingALevelSavesThePlayerToTheStore()
		{
			using (var run = new HostRun())
			{
				// the server asks for every change to be synced at once
				File.WriteAllText(run.ParseFile, "{\"config\":{\"userSaveInterval\":0},\"classes\":{}}");
				run.StartServer();
				run.Play(false, HostRun.SignUp);
				const string Exit = "tap UI/Canvas/Popup/Ui_Pause/Panel/Exit";
				var output = run.Play(false, HostRun.Then(HostRun.LogIn, "tap UI/Canvas/Panel/Ui_Landing/Map/Content/Panel0/Postcard/Grid/Level", "wait 3",
					"tap UI/Canvas/Popup/Ui_StartLevel/Panel/Play", "wait 8", "key Escape", "wait 2", "tap UI/Canvas/Panel/Ui_Game/Settings", "wait 2",
					Exit, "wait 6", "show"));
				var exit = output.Substring(output.IndexOf("> " + Exit));
				Assert.Contains("state: LandingState", exit);
				// saved as the level's state ends, before the map's scene loads
				Assert.Contains("UserAssistant - Save() : User requires server sync", exit.Substring(0, exit.IndexOf("Loaded scene Menu")));
				var lives = Rows(Store(run), "GameState").Single()["lives"];
				Assert.Contains("Lives/Life/Amount  Text \"" + lives + "\"", exit);
			}
		}

		[Fact]
		public void UserLogsAreSavedAtRegistrationFirstPlayEachLoginAndEachLogout()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				run.Play(false, HostRun.SignUp);
				var first = Store(run);
				foreach (var log in new[] { "GLogReg", "GLogActive", "GLogCharacterLogin", "GLogCharacterLogout" })
					Assert.Equal(PlayerId(run), (string)Assert.Single(Rows(first, log))["mid"]);

				run.Play(false, HostRun.LogIn);
				var second = Store(run);
				Assert.Single(Rows(second, "GLogReg"));
				Assert.Single(Rows(second, "GLogActive"));
				Assert.Equal(2, Rows(second, "GLogCharacterLogin").Count());
				Assert.Equal(2, Rows(second, "GLogCharacterLogout").Count());
			}
		}
	}

	/// <summary>
	/// The rules the server calls rest on, in-process: the game's ApiAssistant/ServerAssistant/UserAssistant against a
	/// store file written by the test, results delivered through the game's ThreadManager as frames run.
	/// </summary>
	[Collection("Engine")]
	public class ParseRuleTests : IDisposable
	{
		readonly string store = Path.Combine(Path.GetTempPath(), "chef-parserules-" + Guid.NewGuid().ToString("N") + ".json");

		static JObject Pointer(string className, string id)
		{
			return new JObject { ["__type"] = "Pointer", ["className"] = className, ["objectId"] = id };
		}

		public ParseRuleTests()
		{
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DATA_DIR")))
				Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "chef-parserules"));
			Environment.SetEnvironmentVariable("GAME_ASSETS", Path.Combine(HostRun.RepoRoot, "Assets"));
			Environment.SetEnvironmentVariable("PARSE_DATA", store);
			// the server asks for every change to be synced at once; three players, each with a game state; only the first has a wallet row
			var users = new JObject();
			var states = new JObject();
			foreach (var n in new[] { 1, 2, 3 })
			{
				users["u" + n] = new JObject { ["objectId"] = "u" + n, ["username"] = "CHEF" + n, ["socialNetworkId"] = "s" + n,
					["password"] = "not the one the game derives", ["gameState"] = Pointer("GameState", "g" + n), ["wallet"] = Pointer("Wallet", "w1") };
				states["g" + n] = new JObject { ["objectId"] = "g" + n, ["scores"] = new JArray(Enumerable.Repeat(100, n)) };
			}
			var wallets = new JObject { ["w1"] = new JObject { ["objectId"] = "w1", ["premCurrency"] = 7 } };
			File.WriteAllText(store, new JObject { ["config"] = new JObject { ["userSaveInterval"] = 0 }, ["classes"] = new JObject { ["_User"] = users, ["GameState"] = states, ["Wallet"] = wallets } }.ToString());

			EngineLoop.Reset();
			var boot = new GameObject("ServerInitialization");
			boot.AddComponent<Parse.ParseInitializeBehaviour>();
			boot.AddComponent<ServerInitialization>();
			ServerResult loggedOut = null;
			ApiAssistant.LogoutUser(r => loggedOut = r);
			Until(() => loggedOut != null);
		}

		public void Dispose()
		{
			EngineLoop.Reset();
			File.Delete(store);
			File.Delete(store + ".lock");
		}

		static void Until(Func<bool> done)
		{
			var end = DateTime.UtcNow.AddSeconds(20);
			while (!done() && DateTime.UtcNow < end)
			{
				EngineLoop.Step();
				Thread.Sleep(2);
			}
			Assert.True(done());
		}

		static void RunFor(double seconds)
		{
			var end = DateTime.UtcNow.AddSeconds(seconds);
			while (DateTime.UtcNow < end)
			{
				EngineLoop.Step();
				Thread.Sleep(5);
			}
		}

		[Fact]
		public void AWrongPasswordOrAnUnknownNameFailsTheLoginWithObjectNotFoundAndTheCloudChoiceKeepsTheLocalUser()
		{
			var before = UserAssistant.User;
			foreach (var name in new[] { "CHEF1", "NOSUCHCHEF" })
			{
				ServerResult result = null;
				UserAssistant.ServerConflict(new LANTAVAN.Server.Core.LocalData.User { Username = name }, r => result = r);
				Until(() => result != null);
				Assert.False(result.isSuccessful);
				Assert.Equal("ObjectNotFound", result.statusCode);
				Assert.Equal("Invalid username/password.", result.error);
				Assert.Same(before, UserAssistant.User);
				Assert.Null(ApiAssistant.FetchCurrentUser());
			}
		}

		[Fact]
		public void APlayerIdNoAccountHoldsIsAFreeIdAndItsRegistrationIsLogged()
		{
			ServerResult<ServerUser> known = null, unknown = null;
			ServerAssistant.CheckFenreNixId("s2", r => known = r);
			ServerAssistant.CheckFenreNixId("s9", r => unknown = r);
			Until(() => known != null && unknown != null && File.ReadAllText(store).Contains("GLogReg"));
			Assert.Equal("CHEF2", known.payload.Username);
			Assert.True(unknown.isSuccessful);
			Assert.Null(unknown.payload);
			var logs = (JObject)JObject.Parse(File.ReadAllText(store))["classes"]["GLogReg"];
			Assert.Equal("s9", (string)Assert.Single(logs.Properties()).Value["mid"]);
		}

		[Fact]
		public void FriendsComeOnlyForTheListedIdsWithTheirGameStateIncludedAndOtherLinksAsIdsOnly()
		{
			ServerResult<List<ServerUser>> result = null;
			ApiAssistant.FetchFriends("socialNetworkId", new List<string> { "s1", "s3" }, r => result = r);
			Until(() => result != null);
			Assert.True(result.isSuccessful);
			var friends = result.payload.OrderBy(u => u.Username).ToList();
			Assert.Equal(new[] { "CHEF1", "CHEF3" }, friends.Select(u => u.Username));
			Assert.Equal(new[] { 1, 3 }, friends.Select(u => u.GameState.Scores.Count));
			Assert.Equal("w1", friends[0].Wallet.ObjectId);
			Assert.Equal(0, friends[0].Wallet.PremCurrency);
		}

		[Fact]
		public void RepliesQueuedForTheMainThreadInOneFrameAllRunInTheNextFrameInTheirOrder()
		{
			var ran = new List<int>();
			foreach (var n in new[] { 1, 2, 3 })
				ThreadManager.SendToMainThread(() => ran.Add(n));
			EngineLoop.Step();
			Assert.Equal(new[] { 1, 2, 3 }, ran);
		}

		[Fact]
		public void ACallTheServerDoesNotAnswerInTimeEndsOnceWithTheTimeOutResult()
		{
			var results = new List<ServerResult<ServerUser>>();
			// the server is busy: its store stays locked until the timeout has passed
			using (new FileStream(store + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
			{
				ApiAssistant.FetchUser("username", "CHEF1", r => results.Add(r), 1);
				for (int i = 0; i < 45; i++) EngineLoop.Step();
				var result = Assert.Single(results);
				Assert.False(result.isSuccessful);
				Assert.Equal("TimeOut", result.statusCode);
				Assert.Null(result.payload);
			}
			// the late answer is dropped
			RunFor(2);
			Assert.Single(results);
		}

		[Fact]
		public void PausingTheAppSavesASignedUpPlayerToTheStore()
		{
			// the network is up: the game server's address answers
			var server = new TcpListener(IPAddress.Loopback, 0);
			server.Start();
			string chefServer = Environment.GetEnvironmentVariable("CHEF_SERVER");
			Environment.SetEnvironmentVariable("CHEF_SERVER", "127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
			try
			{
				var net = new GameObject("Reachability");
				net.AddComponent(PrefabLoader.FindType("InternetReachabilityVerifier"));
				net.AddComponent<LANTAVAN.Utilities.Reachability>();
				Until(() => LANTAVAN.Utilities.Reachability.IsReachable(false));
				ServerResult config = null, login = null, signUp = null;
				ConfigAssistant.RetrieveConfig(r => config = r);
				Until(() => config != null);
				UserAssistant.Login(r => login = r);
				Until(() => login != null);
				ServerAssistant.CheckForSignUp(r => signUp = r);
				Until(() => signUp != null);
				Assert.True(signUp.isSuccessful);

				// the server clock moves on a whole second after the sign-up's save, then the player changes and the app is paused
				RunFor(2.5);
				GameStateAssistant.SetRestaurantValue(42);
				new GameObject("FocusDetector").AddComponent<FocusDetector>().OnApplicationPause(true);
				Until(() => File.ReadAllText(store).Contains("\"restaurantValue\": 42"));
			}
			finally
			{
				ServerResult loggedOut = null;
				ServerAssistant.Logout(r => loggedOut = r);
				Until(() => loggedOut != null);
				Environment.SetEnvironmentVariable("CHEF_SERVER", chefServer);
				server.Stop();
			}
		}
	}
}
