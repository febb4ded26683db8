/*
 * Tests the map, lives and shop in two ways. In-process rule tests set the shared server clock
 * (NetManager.Instance.ServerTimeUTC), call the rule classes directly, and clear cached static
 * fields by reflection to act out a restart. Host tests sign up in one host run, rewrite the saved
 * game state in the run's Parse store file, then run the host again with a scripted command list
 * and check its printed output. MapRuleTests share the Engine collection and the logged-in offline
 * player with other in-process tests; their constructor and Dispose put back the clock, the
 * unlimited-life cut-off and the life count. MapRun.WriteState belongs between two Play calls, and
 * MapRun.After cuts one command's output out of a run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using BraleTix.Net;
using LANTAVAN.Server;
using LANTAVAN.Server.Core.LocalData;
using Purchasing;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The rules under the map, lives and the shop, in-process: lives against the server clock, prices read from the
	/// product lists, and which deal is on and until when.
	/// </summary>
	[Collection("Engine")]
	public class MapRuleTests : IDisposable
	{
		static readonly string DataDir = Path.Combine(Path.GetTempPath(), "chef-maptests");
		/// <summary>
		/// The player's lives before the test, put back in Dispose so that life counts set by one
		/// test do not carry into the next.
		/// </summary>
		readonly int lives;

		public MapRuleTests()
		{
			// The data folder is wiped and a player logged in only when none exists yet, so a
			// player made by another test class in the collection is kept.
			if (UserAssistant.User == null)
			{
				// A fresh offline player, as the boot makes one (the match tests may have made one already).
				InProcess.OfflineData(DataDir);
				UserAssistant.Login(null);
			}
			// StoreContract only calls Init while the contract is null, so calling it for each
			// test initialises the store once.
			InProcess.StoreContract();
			EngineLoop.Reset();
			lives = GameStateAssistant.Lives;
			// The clock starts at now and the unlimited-life cut-off a day in the past, so no test
			// begins with unlimited lives; Dispose repeats both.
			NetManager.Instance.ServerTimeUTC = DateTime.UtcNow;
			LifeTracker.SetUnlimitedTimeOut(TimeSpan.FromDays(-1));
		}

		public void Dispose()
		{
			NetManager.Instance.ServerTimeUTC = DateTime.UtcNow;
			LifeTracker.SetUnlimitedTimeOut(TimeSpan.FromDays(-1));
			GameStateAssistant.Lives = lives;
			EngineLoop.Reset();
		}

		/// <summary>
		/// GetField returns null for a name the type lacks, so a wrong field name fails here with a
		/// NullReferenceException.
		/// </summary>
		static void SetStatic(Type type, string field, object value)
		{
			type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
		}

		/// <summary>
		/// Runs the engine loop briefly so per-frame updates see a clock changed just before.
		/// </summary>
		static void Frames() { EngineLoop.Run(0.2f); }

		[Fact]
		public void LivesComeBackOnePerIntervalOfTheServerClockAndNeverPastFive()
		{
			var t0 = DateTime.UtcNow;
			NetManager.Instance.ServerTimeUTC = t0;
			var tracker = LifeTracker.Instance;
			tracker.Life = 5;
			// From 5, the attempt takes one (4) and TakeLife(2) leaves 2.
			Assert.True(tracker.AttemptTakeLife());
			tracker.TakeLife(2);
			Assert.Equal(2, tracker.Life);

			// No life back at 29 minutes but two by 61 minutes bounds the interval between 29 and
			// 30.5 minutes; after ten hours the count stops at 5.
			NetManager.Instance.ServerTimeUTC = t0.AddMinutes(29);
			Frames();
			Assert.Equal(2, tracker.Life);
			NetManager.Instance.ServerTimeUTC = t0.AddMinutes(61);
			Frames();
			Assert.Equal(4, tracker.Life);
			NetManager.Instance.ServerTimeUTC = t0.AddHours(10);
			Frames();
			Assert.Equal(5, tracker.Life);

			// Lives restored for the time away when a saved user comes back from the server: one per whole interval, capped.
			tracker.Life = 1;
			// Sixty-five minutes away from 1 life gives 3 (two whole intervals); two days away
			// gives the cap of 5.
			LifeTracker.CalculateLifeRestore(NetManager.Instance.ServerTimeUTC.AddMinutes(-65));
			Assert.Equal(3, tracker.Life);
			LifeTracker.CalculateLifeRestore(NetManager.Instance.ServerTimeUTC.AddDays(-2));
			Assert.Equal(5, tracker.Life);

			// With no lives the attempt fails and the count stays at 0 rather than going negative.
			tracker.Life = 0;
			Assert.False(tracker.AttemptTakeLife());
			Assert.Equal(0, tracker.Life);
		}

		[Fact]
		public void UnlimitedLivesTakeNoneUntilTheirCutOffWhichARestartKeeps()
		{
			var t0 = DateTime.UtcNow;
			NetManager.Instance.ServerTimeUTC = t0;
			var tracker = LifeTracker.Instance;
			tracker.Life = 3;
			LifeTracker.SetUnlimitedTimeOut(TimeSpan.FromHours(6));
			// During the six unlimited hours five attempts all succeed and the count stays 3.
			for (int i = 0; i < 5; i++) Assert.True(tracker.AttemptTakeLife());
			Assert.Equal(3, tracker.Life);

			// a restart reads the cut-off back from its file
			SetStatic(typeof(LifeTracker), "_unlimitedLifeCutOff", null);
			// With the cached cut-off cleared, UnlimitedLives must read it back; more than 5.9
			// hours left shows the saved six-hour cut-off returned rather than a new one.
			Assert.True(tracker.UnlimitedLives());
			Assert.True(tracker.GetRemaining() > TimeSpan.FromHours(5.9));

			// One minute past the cut-off lives are taken again: 3 becomes 2.
			NetManager.Instance.ServerTimeUTC = t0.AddHours(6).AddMinutes(1);
			Assert.False(tracker.UnlimitedLives());
			Assert.True(tracker.AttemptTakeLife());
			Assert.Equal(2, tracker.Life);
		}

		[Fact]
		public void PricesAndStoreOrdersAreReadFromTheirNamedLists()
		{
			var creator = new ConsumableProductCreator();
			// Prices come as "Currency(amount)" entries plus a bare "None"; store orders as
			// "Name(order)" or a bare name.
			var info = new ConsumableProductInfo("hb.powerup.firework.3", "firework", 3,
				new List<string> { "Premium(25)", "Standard(300)", "None" }, new List<string> { "FireworkB(2)", "Sale" });
			var product = (BoosterProduct)creator.CreateProduct(info);
			// Premium 25, Standard as the text "300", None 0; Fiat is not listed, so it is not
			// purchasable and its price is int.MaxValue.
			Assert.Equal(25, product.Price(Currency.Premium));
			Assert.Equal("300", product.GetPrice(Currency.Standard));
			Assert.Equal(0, product.Price(Currency.None));
			Assert.False(product.IsPurchasable(Currency.Fiat));
			Assert.Equal(int.MaxValue, product.Price(Currency.Fiat));
			var orders = creator.GetStoreOrders(info);
			Assert.Equal(2, orders["FireworkB"]);
			// A bare store-order name gets 100000.
			Assert.Equal(100000, orders["Sale"]);

			// the shipped lists: the boosters' store lists and the lives are sold for diamonds (no product type makes a burner booster)
			ProductList.Init(ProductAssistant.ConsumableProductInfo.info, ProductAssistant.DurableProductInfo.info,
				ProductAssistant.CompositeProductInfo.info, ProductAssistant.RestaurantProductInfo.info);
			// Each of the eight booster lists must be non-empty with a diamond price from 1 to
			// 10000.
			foreach (var list in new[] { ProductList.FireworkBoosterProducts, ProductList.MatchboxBoosterProducts, ProductList.MultiBoosterProducts,
				ProductList.PotBoosterProducts, ProductList.SpatulaBoosterProducts, ProductList.AirdropBoosterProducts, ProductList.SwapBoosterProducts,
				ProductList.BlowtorchBoosterProducts })
			{
				Assert.NotEmpty(list);
				Assert.All(list, p => Assert.InRange(p.Price(Currency.Premium), 1, 10000));
			}
			Assert.True(ProductList.GetProduct("hb.lives.refill").IsPurchasable(Currency.Premium));
			Assert.True(ProductList.GetProduct("hb.lives.infinite.6").IsPurchasable(Currency.Premium));
		}

		[Fact]
		public void TheStarterPackIsTheFirstDealItsExpiryOutlivesARestartAndAnotherSmallDealFollowsIt()
		{
			ProductList.Init(ProductAssistant.ConsumableProductInfo.info, ProductAssistant.DurableProductInfo.info,
				ProductAssistant.CompositeProductInfo.info, ProductAssistant.RestaurantProductInfo.info);
			// The Deals file, both deal counters and the cached deal fields are cleared so
			// GetCurrentDeal chooses as on a first start.
			LANTAVAN.Utilities.FileIO.DeleteFile("Deals", string.Empty);
			PlayerPrefs.SetInt("dealsShown", 0);
			PlayerPrefs.SetInt("lastDealPool", 0);
			SetStatic(typeof(ProductList), "_deals", null);
			SetStatic(typeof(ProductList), "_currentDeal", null);
			var t0 = DateTime.UtcNow;
			NetManager.Instance.ServerTimeUTC = t0;

			var first = ProductList.GetCurrentDeal();
			Assert.Equal("hb.comp.starterpacksmall", first.Id);
			Assert.True(first.Duration > TimeSpan.Zero);
			// The expiry may fall up to five seconds after t0 plus the duration, for the time the
			// call itself takes.
			Assert.InRange(first.ExpirationDate, t0 + first.Duration, t0 + first.Duration + TimeSpan.FromSeconds(5));
			var expiry = first.ExpirationDate;

			// a restart: new products, and the deal and its expiry come back from the Deals file
			ProductList.Init(ProductAssistant.ConsumableProductInfo.info, ProductAssistant.DurableProductInfo.info,
				ProductAssistant.CompositeProductInfo.info, ProductAssistant.RestaurantProductInfo.info);
			// A restart ten minutes later: were the expiry recomputed it would be ten minutes
			// later than the first, so an equal value shows it came from the Deals file.
			SetStatic(typeof(ProductList), "_deals", null);
			SetStatic(typeof(ProductList), "_currentDeal", null);
			NetManager.Instance.ServerTimeUTC = t0.AddMinutes(10);
			var again = ProductList.GetCurrentDeal();
			Assert.Equal(first.Id, again.Id);
			Assert.Equal(expiry, again.ExpirationDate);

			// One minute after expiry a different deal from SmallDeals comes up, timed from the
			// new clock, and dealsShown counts 2.
			var later = expiry.AddMinutes(1);
			NetManager.Instance.ServerTimeUTC = later;
			var next = ProductList.GetCurrentDeal();
			Assert.NotEqual(first.Id, next.Id);
			Assert.Contains(next, ProductList.SmallDeals);
			Assert.InRange(next.ExpirationDate, later + next.Duration, later + next.Duration + TimeSpan.FromSeconds(5));
			Assert.Equal(2, PlayerPrefs.GetInt("dealsShown"));
		}
	}

	/// <summary>What the host runs need: a played-through state written to the Parse store, and the text a command printed.</summary>
	static class MapRun
	{
		public const string Grid = "UI/Canvas/Panel/Ui_Landing/Map/Content/Panel0/Postcard/Grid";
		public const string Rate = "UI/Canvas/Popup/Ui_RateRequest/Panel/";
		public const string Store = "UI/Canvas/Popup/UI_GlobalStore/Panel/";
		/// <summary>
		/// The starter pack's clone inside the store's Deal panel.
		/// </summary>
		public const string Deal = Store + "Deal/hb.comp.starterpacksmall(Clone)";
		public const string Diamonds = "UI/Canvas/Overlay/CurrencyBar/Bar/Diamonds";

		/// <summary>Writes these fields into the player's saved game state on the server, newer than the copy on the device.</summary>
		public static void WriteState(HostRun run, string fields)
		{
			// Edits the Parse store file on disk, so it has to run while no host is reading the
			// store.
			var root = JsonNode.Parse(File.ReadAllText(run.ParseFile));
			foreach (var state in root["classes"]["GameState"].AsObject())
			{
				// the intro the first start played, which only the device's copy holds so far
				state.Value["tutorialIndex"] = 1;
				// DeepClone is needed because a JsonNode already held by the parsed fields object
				// cannot be given a second parent.
				foreach (var field in JsonNode.Parse(fields).AsObject()) state.Value[field.Key] = field.Value.DeepClone();
			}
			foreach (var user in root["classes"]["_User"].AsObject())
				user.Value["modifiedAt"]["iso"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
			File.WriteAllText(run.ParseFile, root.ToJsonString());
		}

		/// <summary>What the n-th (from 0) run of this command printed.</summary>
		public static string After(string output, string command, int n = 0)
		{
			int at = -1;
			// Each pass searches past the previous echo, so n = 1 finds the second; the trailing
			// newline keeps "show" from matching "show UI/...".
			for (int i = 0; i <= n; i++) at = output.IndexOf("> " + command + "\n", at + 1, StringComparison.Ordinal);
			Assert.True(at >= 0, "no output for " + command);
			// The slice runs from the echo to the next prompt, or to the end of the output when
			// the command was last.
			int end = output.IndexOf("\n> ", at + 2, StringComparison.Ordinal);
			return end < 0 ? output.Substring(at) : output.Substring(at, end - at);
		}
	}

	/// <summary>The map after play, and lives, online in the host (frames in real time).</summary>
	public class MapTests
	{
		[Fact]
		public void AfterAWonLevelTheMapShowsItsStarsAndTheNextOpenAndStartingALevelTakesALife()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				run.Play(false, HostRun.SignUp);
				// One won level (score 4000, two stars) saved on the server before the second
				// start.
				MapRun.WriteState(run, "{\"scores\":[4000],\"stars\":[2]}");
				var output = run.Play(false, HostRun.Then(HostRun.LogIn, "tap " + MapRun.Rate + "MaybeLater", "wait 2", "show", "show " + MapRun.Grid + "/Level",
					"tap " + MapRun.Grid + "/Level(Clone)[0]", "wait 3", "tap UI/Canvas/Popup/Ui_StartLevel/Panel/Play", "wait 8", "show UI/Canvas/Overlay/CurrencyBar",
					"key Escape", "wait 2", "tap UI/Canvas/Popup/Ui_Pause/Panel/Exit", "wait 10", "show", "show " + MapRun.Grid + "/Level"));
				// Both map screens must show the level numbered 2 as the first clone,
				// interactable, the next clone locked, five lives and two stars on the first
				// level.
				for (int n = 0; n < 2; n++)
				{
					// the map as the player comes in, and again back from the level
					var map = MapRun.After(output, "show", n);
					Assert.Contains("state: LandingState", map);
					Assert.Contains("Grid/Level(Clone)[0]/Number  Text \"2\"", map);
					Assert.Matches(new Regex(@"Grid/Level\(Clone\)\[0\]  Button\r?\n"), map);
					Assert.Contains("Grid/Level(Clone)[1]  Button (not interactable)", map);
					Assert.Contains("Lives/Life/Amount  Text \"5\"", map);
					var won = MapRun.After(output, "show " + MapRun.Grid + "/Level", n);
					Assert.Contains("Star1  [Image]", won);
					Assert.Contains("Star2  [Image]", won);
					Assert.DoesNotContain("Star3", won);
				}
				// Starting level 2 took one of five lives, leaving 4, and the refill timer starts
				// at 29 minutes.
				var playing = MapRun.After(output, "show UI/Canvas/Overlay/CurrencyBar");
				Assert.Contains("Analytics: Level:Start 2", output);
				Assert.Contains("Amount  [Text \"4\"]", playing);
				Assert.Contains("Timer  [Text \"29:", playing);
			}
		}

		[Fact]
		public void TheChapterAfterACompletedOneOpensWithItsIntro()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				run.Play(false, HostRun.SignUp);
				// chapter 1's thirty levels won
				MapRun.WriteState(run, "{\"scores\":[" + string.Join(",", Array.ConvertAll(new int[30], x => "5000")) +
					"],\"stars\":[" + string.Join(",", Array.ConvertAll(new int[30], x => "3")) + "]}");
				// the start begins on the map with the chapter just finished
				var output = run.Play(false, HostRun.Then(HostRun.LogIn, "tap " + MapRun.Rate + "MaybeLater", "wait 10", "show"));
				// The intro greets chapter 2, whose first level is 31, and the run may print no
				// exception.
				Assert.Contains("show intro: True", output);
				var intro = MapRun.After(output, "show");
				Assert.Contains("popups: RegionIntroPopup", intro);
				Assert.Contains("Ui_RegionIntro(Clone)/Panel/Tip  Text \"欢迎来到北京！\"", intro);
				Assert.Contains("Panel1/Postcard/Chapter  Text \"第2章\"", intro);
				Assert.Contains("Panel1/Postcard/Grid/Level/Number  Text \"31\"", intro);
				Assert.DoesNotContain("Exception", output);
			}
		}
	}

	/// <summary>Lives, boosters and deals bought on the map, and the rate request, online in the host.</summary>
	public class MapShopTests
	{
		[Fact]
		public void ABoosterBoughtFromTheStartPopupIsInStockAfterARestartAndRateNeverIsKept()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				run.Play(false, HostRun.SignUp);
				// a level won, and the pre-level boosters' tutorials done (their buttons unlock)
				MapRun.WriteState(run, "{\"scores\":[4000],\"stars\":[2],\"nonLinTutesComplete\":[0,0,0,0,0,0,0,0,1,1,1,0,0,1,0,1]}");
				const string Start = "UI/Canvas/Popup/Ui_StartLevel/Panel/";
				var first = run.Play(false, HostRun.Then(HostRun.LogIn, "show", "show " + MapRun.Diamonds, "tap " + MapRun.Rate + "NoThanks", "wait 2",
					"tap " + MapRun.Grid + "/Level", "wait 3", "tap " + Start + "Boosters/Firework", "wait 3", "show UI/Canvas/Popup/UI_BoosterPurchase/Panel/Slides",
					"tap UI/Canvas/Popup/UI_BoosterPurchase/Panel/Slides/BoosterPurchaseSlide[0]/Buy", "wait 3", "show UI/Canvas/Popup/UI_BoosterPurchase/Panel/Success",
					"tap UI/Canvas/Popup/UI_BoosterPurchase/Panel/Success/Okay", "wait 2", "show " + MapRun.Diamonds));
				// The rate request opens on the first start after a won level; tapping NoThanks
				// there keeps it away on the second start.
				Assert.Contains("popups: RateRequestPopup", MapRun.After(first, "show"));
				Assert.Contains("Name  [Text \"3个烟花\"]", first);
				Assert.Contains("Cost  [Text \"19\"]", first);
				// Three fireworks cost 19 diamonds: the server answers 481 from 500, and the bar
				// shows 500 then 481.
				lock (run.ServerLog) Assert.Matches("-> [0-9]+ 8 \\{\"Diamond\":481\\}", run.ServerLog.ToString());
				// the bar's diamonds, before and after
				Assert.Contains("Amount  [Text \"500\"]", MapRun.After(first, "show " + MapRun.Diamonds));
				Assert.Contains("Amount  [Text \"481\"]", MapRun.After(first, "show " + MapRun.Diamonds, 1));

				var second = run.Play(false, HostRun.Then(HostRun.LogIn, "show", "tap " + MapRun.Grid + "/Level", "wait 3", "show " + Start + "Boosters/Firework"));
				Assert.DoesNotContain("RateRequestPopup", second);
				// After a restart the firework booster shows its three in stock.
				Assert.Contains("Amount  [Text \"3\"]", MapRun.After(second, "show " + Start + "Boosters/Firework"));
			}
		}

		[Fact]
		public void LivesAreBoughtWithDiamondsOrAskedOfFriendsAndTheStarterDealKeepsItsExpiry()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				run.Play(false, HostRun.SignUp);
				// Two lives saved on the server before the second start.
				MapRun.WriteState(run, "{\"lives\":2}");
				const string Life = "UI/Canvas/Popup/UI_GetLife/Panel/";
				const string Bar = "UI/Canvas/Overlay/CurrencyBar/Bar/Lives";
				var first = run.Play(false, HostRun.Then(HostRun.LogIn, "tap " + Bar, "wait 3", "show " + Life.TrimEnd('/'),
					"tap " + Life + "Refill", "wait 3", "show " + Bar, "tap " + Bar, "wait 3", "tap " + Life + "Unlimited", "wait 3", "show " + Bar,
					"tap " + Bar, "wait 3", "tap " + Life + "AskFriends", "wait 3", "show", "tap UI/Canvas/Popup/UI_FriendRequests/Panel/Close", "wait 2",
					"tap " + Life + "Close", "wait 2", "tap UI/Canvas/Panel/Ui_Landing/NavBar/Shop", "wait 3", "show " + MapRun.Deal,
					"tap " + MapRun.Deal, "wait 1", "show " + MapRun.Deal + "/Confirm/Body", "tap " + MapRun.Deal + "/Confirm/Buy", "wait 0.5",
					"show UI/Canvas/Popup/Ui_Generic", "wait 3", "show " + MapRun.Deal, "show " + MapRun.Diamonds));
				var offer = MapRun.After(first, "show " + Life.TrimEnd('/'));
				Assert.Contains("Refill  [Button]", offer);
				// The life offer prices: 20 for the refill and 69 for unlimited.
				Assert.Contains("Price  [Text \"20\"]", offer);
				Assert.Contains("Price  [Text \"69\"]", offer);
				Assert.Contains("Amount  [Text \"3\"]", MapRun.After(first, "show " + Bar));
				var unlimited = MapRun.After(first, "show " + Bar, 1);
				Assert.DoesNotContain("Amount", unlimited);
				Assert.Contains("Timer  [Text \"6", unlimited);
				Assert.Matches("popups: .*SendLifeRequestPopup \\(UI/Canvas/Popup/UI_FriendRequests", MapRun.After(first, "show"));
				lock (run.ServerLog)
				{
					var log = run.ServerLog.ToString();
					Assert.Matches("<- [0-9]+ 9 \\{\"UserID\":[0-9]+,\"ProductID\":50001,\"Num\":1\\}", log);
					// Diamonds go 500 to 480 for the refill, then 480 to 411 for unlimited lives.
					Assert.Matches("-> [0-9]+ 8 \\{\"Diamond\":480\\}", log);
					Assert.Matches("-> [0-9]+ 8 \\{\"Diamond\":411\\}", log);
					// the deal is real money: it goes to the platform's billing, which has not paid it, not to the diamond mall
					Assert.DoesNotContain("\"Num\":2147483647", log);
				}
				Assert.Contains("Purchase:Fiat-Failed:hb.comp.starterpacksmall", first);
				var shown = MapRun.After(first, "show " + MapRun.Deal);
				Assert.Contains("Name  [Text \"新手礼包\"]", shown);
				Assert.Contains("Price  [Text \"￥6\"]", shown);
				Assert.Contains("Body  [Text \"新手礼包 - ￥6\"]", MapRun.After(first, "show " + MapRun.Deal + "/Confirm/Body"));
				// the refused payment: the shop's answer, the confirmation closed and no diamonds credited
				Assert.Contains("Body  [Text \"购买失败：payment not completed\"]", MapRun.After(first, "show UI/Canvas/Popup/Ui_Generic"));
				// The second look at the deal has no Confirm: the confirmation closed after the
				// failed payment.
				Assert.DoesNotContain("Confirm", MapRun.After(first, "show " + MapRun.Deal, 1));
				Assert.Contains("Amount  [Text \"411\"]", MapRun.After(first, "show " + MapRun.Diamonds));
				// TimeSpan.Parse rejects hours above 23, so a "47:" display is rewritten to 1 day
				// 23 hours; other hour counts are parsed as shown.
				var left = TimeSpan.Parse(Regex.Match(shown, "TimeLeft  \\[Text \"([0-9:]+)\"").Groups[1].Value.Replace("47:", "1.23:"));

				var second = run.Play(false, HostRun.Then(HostRun.LogIn, "tap UI/Canvas/Panel/Ui_Landing/NavBar/Shop", "wait 3", "show " + MapRun.Deal, "show " + Bar));
				var again = MapRun.After(second, "show " + MapRun.Deal);
				Assert.Contains("Name  [Text \"新手礼包\"]", again);
				var leftNow = TimeSpan.Parse(Regex.Match(again, "TimeLeft  \\[Text \"([0-9:]+)\"").Groups[1].Value.Replace("47:", "1.23:"));
				// The restart cost between 10 seconds and 5 minutes of deal time, so the expiry
				// was kept, not started again.
				Assert.InRange(left - leftNow, TimeSpan.FromSeconds(10), TimeSpan.FromMinutes(5));
				// Unlimited lives survive the restart: the timer still starts with 6 and no life
				// count shows.
				Assert.Contains("Timer  [Text \"6", MapRun.After(second, "show " + Bar));
				Assert.DoesNotContain("Amount", MapRun.After(second, "show " + Bar));
			}
		}
	}
}
