using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using LANTAVAN.Server;
using Purchasing;
using Xunit;

namespace Game.Tests
{
	/// <summary>The restaurant: host runs from the map, and the rules its shop and level rest on.</summary>
	public class RestaurantTests
	{
		const string OpenRestaurant = "tap UI/Canvas/Panel/Ui_Landing/NavBar/Restaurant";
		const string Ui = "UI/Canvas/Panel/Ui_Restaurant/Portrait/";
		const string Item = Ui + "Shop/Scroll/Items/RestaurantItemButton";
		/// <summary>A first start that ends on the map with the day's announcement closed.</summary>
		static readonly string[] ToTheMap = HostRun.Then(HostRun.SignUp, "tap UI/Canvas/Popup/Ui_Announce/Panel/Close", "wait 2");

		const string Wall = "UI/Canvas/Popup/Ui_CelebWall/";
		/// <summary>Five cleared levels bring the rating request a moment after the map shows.</summary>
		static readonly string[] CloseRating = { "wait 3", "tap UI/Canvas/Popup/Ui_RateRequest/Panel/MaybeLater", "wait 1" };

		static string After(string output, string command) { return output.Substring(output.IndexOf("> " + command)); }

		/// <summary>
		/// The player's progress as the game's server holds it: each of the first five levels cleared with one star,
		/// and these toots seen (and this configuration, if given). It is stamped newer than the copy on the phone,
		/// so the next log-in takes it.
		/// </summary>
		static void ServerProgress(HostRun run, string stamp, int[] toots, params string[] configuration)
		{
			var store = JsonNode.Parse(File.ReadAllText(run.ParseFile));
			foreach (var user in store["classes"]["_User"].AsObject())
				user.Value["modifiedAt"] = JsonNode.Parse("{\"__type\":\"Date\",\"iso\":\"" + stamp + "T00:00:00.000Z\"}");
			foreach (var state in store["classes"]["GameState"].AsObject())
			{
				state.Value["scores"] = new JsonArray(1000, 1000, 1000, 1000, 1000);
				state.Value["stars"] = new JsonArray(1, 1, 1, 1, 1);
				state.Value["tootsShown"] = new JsonArray(Array.ConvertAll(toots, t => (JsonNode)t));
				if (configuration.Length > 0) state.Value["restaurantConfiguration"] = new JsonArray(Array.ConvertAll(configuration, c => (JsonNode)c));
			}
			File.WriteAllText(run.ParseFile, store.ToJsonString());
		}

		/// <summary>Sets the feed's counters that the stand-in keeps in the player's PlayerPrefs file.</summary>
		static void FeedCounter(HostRun run, string name, int value)
		{
			var path = Path.Combine(run.DataDir, "PlayerPrefs.json");
			var prefs = JsonNode.Parse(File.ReadAllText(path));
			prefs["ints"][name] = value;
			File.WriteAllText(path, prefs.ToJsonString());
		}

		[Fact]
		public void FromTheMapAnItemIsPreviewedBoughtWithDiamondsAndKeptAfterARestart()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				var first = run.Play(false, HostRun.Then(ToTheMap, OpenRestaurant, "wait 6", "show",
					"tap " + Item + "[5]/Main", "wait 1", "tap " + Item + "[6]/Main", "wait 1", "tap " + Item + "[6]/Unlock/Close", "wait 1", "show",
					"tap " + Item + "[1]/Main", "wait 3", "show", "tap " + Item + "[1]/Confirm/Buy", "wait 5", "show"));
				// built from the saved configuration, with the categories in the code's order
				Assert.Contains("state: RestaurantState", first);
				Assert.Matches("(?s)\\[0\\]/Label  Text \"主题\".*\\[1\\]/Label  Text \"领班\".*\\[2\\]/Label  Text \"地板\".*\\[3\\]/Label  Text \"窗户\"" +
					".*\\[4\\]/Label  Text \"灯具\".*\\[5\\]/Label  Text \"餐桌\".*\\[6\\]/Label  Text \"摆设\".*\\[7\\]/Label  Text \"特色\"", first);
				Assert.Contains("StatBar/Level  Text \"1\"", After(first, "show"));
				// a locked item's unlock panel, opened while another's is open, still closes
				var locked = After(first, "tap " + Item + "[6]/Unlock/Close");
				locked = locked.Substring(0, locked.IndexOf("> tap " + Item + "[1]/Main"));
				Assert.DoesNotContain("no active object", locked);
				Assert.DoesNotContain("RestaurantItemButton(Clone)[6]/Unlock", locked);
				Assert.DoesNotContain("RestaurantItemButton(Clone)[6]/Main  Button (not interactable)", locked);
				// the preview shows the diamond price and the patrons the item would bring
				var preview = After(first, "tap " + Item + "[1]/Main");
				Assert.Contains("RestaurantItemButton(Clone)[1]/Confirm/Price  Text \"50\"", preview);
				Assert.Contains("StatBar/Level  Text \"7\"", preview);
				// bought through the server's mall buy, which debits the diamonds
				var bought = After(first, "tap " + Item + "[1]/Confirm/Buy");
				Assert.Contains("Purchase:Premium-Succeeded:hb.r.thm.fr.t1", bought);
				Assert.Contains("Tooter/TooterFeed(Clone)/Normal/Message", bought);
				Assert.Contains("StatBar/Level  Text \"7\"", After(bought, "show"));
				System.Threading.Thread.Sleep(500);
				lock (run.ServerLog)
				{
					Assert.Matches("<- [0-9]+ 9 \\{\"UserID\":[0-9]+,\"ProductID\":90001,\"Num\":50\\}", run.ServerLog.ToString());
					Assert.Matches("-> [0-9]+ 8 \\{\"Diamond\":450\\}", run.ServerLog.ToString());
				}

				// after a restart the restaurant holds it; an owned item is then placed without a purchase
				var second = run.Play(false, HostRun.Then(HostRun.LogIn, OpenRestaurant, "wait 6", "show RestaurantHolder",
					"tap " + Item + "[0]/Main", "wait 3", "show RestaurantHolder"));
				var rebuilt = After(second, "show RestaurantHolder");
				Assert.Contains("hb.r.thm.fr.t1_shellBase(Clone)", rebuilt.Substring(0, rebuilt.IndexOf("> tap")));
				var placed = After(second, "tap " + Item + "[0]/Main");
				Assert.Contains("hb.r.thm.md.t0_shellBase(Clone)", placed);
				Assert.DoesNotContain("hb.r.thm.fr.t1_shellBase(Clone)", placed);
				Assert.DoesNotContain("Purchase:", placed);
				Assert.Matches("\"Diamonds\": 450,", File.ReadAllText(run.DataDir + "-chef.json"));
				lock (run.ServerLog) Assert.Single(Regex.Matches(run.ServerLog.ToString(), "<- [0-9]+ 9 "));
			}
		}

		[Fact]
		public void StatsCelebrityWallTootsAndTheFlashOfAnUnlockedCelebrity()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				run.Play(false, ToTheMap);
				ServerProgress(run, "2030-01-01", new[] { 5001 });
				var first = run.Play(false, HostRun.Then(HostRun.Then(HostRun.LogIn, CloseRating), OpenRestaurant, "wait 6",
					"tap " + Ui + "Stats", "wait 3", "show", "tap UI/Canvas/Popup/UI_Stats/Panel/Close", "wait 2",
					"tap " + Ui + "Celebs", "wait 4", "show", "tap " + Wall + "Wall/Shell0/Pin/Polaroid/Button", "wait 3", "show"));
				var stats = After(first, "tap " + Ui + "Stats");
				Assert.Contains("StatsPopup (UI/Canvas/Popup/UI_Stats(Clone))", stats);
				Assert.Contains("UI_Stats(Clone)/Panel/Spend  Text \"0\"", stats);
				var wall = After(first, "tap " + Ui + "Celebs");
				Assert.Contains("CelebWallPopup (UI/Canvas/Popup/Ui_CelebWall(Clone))", wall);
				// one polaroid a celebrity, in its shell: the first shows its name once a hint toot of theirs is seen
				Assert.Contains("Wall/Shell0(Clone)/Pin/Polaroid(Clone)/Name  Text \"Kim Kardomom\"", wall);
				Assert.Contains("Wall/Shell1(Clone)/Pin/Polaroid(Clone)/Unlock  Text \"餐厅等级14解锁\"", wall);
				var toots = After(first, "tap " + Wall + "Wall/Shell0/Pin/Polaroid/Button");
				Assert.Contains("CelebTootPopup (UI/Canvas/Popup/Ui_CelebToots(Clone))", toots);
				Assert.Contains("Ui_CelebToots(Clone)/Panel/Name  Text \"Kim Kardomom\"", toots);
				Assert.Contains("Toots/TootPanel(Clone)[0]/Message  Text \"Love eating with some speakers", toots);

				// every toot seen and every item asked for in place: the celebrity is unlocked and the polaroid turns gold with a flash
				ServerProgress(run, "2031-01-01", new[] { 5001, 5002, 5003 }, "hb.r.thm.md.t0", "hb.r.flr.md.t0", "hb.r.wndw.md.t0",
					"hb.r.lght.it.t2", "hb.r.tbl.na.empty", "hb.r.prp.it.t2.a", "hb.r.prp.na.empty", "hb.r.ftr.md.jkbx", "hb.r.mtrd.na.empty");
				var second = run.Play(false, HostRun.Then(HostRun.Then(HostRun.LogIn, CloseRating), OpenRestaurant, "wait 6",
					"tap " + Ui + "Celebs", "wait 0.7", "show", "wait 8", "show " + Wall + "Wall/Shell0/Pin/Polaroid"));
				Assert.Contains("FlashPopup (UI/Canvas/Popup/Ui_Flash(Clone))", After(second, "tap " + Ui + "Celebs"));
				var gold = After(second, "show " + Wall);
				Assert.Contains("VIP  [Animator", gold);
			}
		}

		[Fact]
		public void FeedTootsFollowTheirCountersAndACelebrityTootOpensTheWall()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				var first = run.Play(false, HostRun.Then(ToTheMap, "wait 2", "show Tooter"));
				Assert.DoesNotContain("TooterFeed(Clone)", After(first, "show Tooter"));

				// four puzzles played since the last toot: a patron's toot comes, and the counter starts again
				FeedCounter(run, "PuzzlesPlayed", 4);
				var second = run.Play(false, "wait 12", HostRun.Connect, "wait 6", "show Tooter");
				Assert.Matches("Normal  \\[Image\\]\\s+Head\\s+Patron_[MF]_[0-5]\\(Clone\\)", After(second, "show Tooter"));
				Assert.Equal(0, (int)JsonNode.Parse(File.ReadAllText(Path.Combine(run.DataDir, "PlayerPrefs.json")))["ints"]["PuzzlesPlayed"]);

				// five levels cleared: a celebrity's hint toot comes, and tapping it opens the celebrity wall in the restaurant
				ServerProgress(run, "2030-01-01", new int[0]);
				var third = run.Play(false, HostRun.Then(HostRun.Then(HostRun.LogIn, CloseRating), "show Tooter", "tap UI/Canvas/Tooter/TooterFeed", "wait 8", "show"));
				Assert.Matches("TooterFeed\\(Clone\\)  \\[Animator In, TooterFeedPopUp, Button\\]\\s+Celeb  \\[Image\\]\\s+Head\\s+Patron_Celebrity_0", third);
				var opened = After(third, "tap UI/Canvas/Tooter/TooterFeed");
				Assert.Contains("state: RestaurantState", opened);
				Assert.Contains("CelebWallPopup (UI/Canvas/Popup/Ui_CelebWall(Clone))", opened);
				Assert.Contains("Wall/Shell0(Clone)/Pin/Polaroid(Clone)/Name  Text \"Kim Kardomom\"", opened);
			}
		}

		[Fact]
		public void FromTheRankingAFriendsRestaurantIsVisitedAndLeft()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				var output = run.Play(false, HostRun.Then(ToTheMap, OpenRestaurant, "wait 6", "tap " + Ui + "Ranks", "wait 4", "show",
					"tap UI/Canvas/Popup/Ui_Leaderboards/Panel/List/LeaderboardPanel[0]", "wait 6", "show", "show RestaurantHolder",
					"tap UI/Canvas/Panel/Ui_Restaurant/Cover/Leave", "wait 6", "show"));
				var ranking = Regex.Match(After(output, "tap " + Ui + "Ranks"), "LeaderboardPanel\\(Clone\\)\\[0\\]/Name  Text \"([^\"]+)\"\\s+\\S+/Worth  Text \"等级 ([0-9]+)\"");
				Assert.True(ranking.Success);
				var visit = After(output, "tap UI/Canvas/Popup/Ui_Leaderboards");
				visit = visit.Substring(0, visit.IndexOf("> tap UI/Canvas/Panel/Ui_Restaurant/Cover/Leave"));
				// the friend's restaurant, built from their configuration, under the visit cover with their stats
				Assert.Contains("Cover/Visit/Owner  Text \"" + ranking.Groups[1].Value + "\"", visit);
				Assert.Contains("Cover/Visit/Level  Text \"" + ranking.Groups[2].Value + "\"", visit);
				Assert.Contains("Cover/Leave  Button", visit);
				Assert.DoesNotContain("Portrait/StatBar", visit);
				Assert.Contains("_shellBase(Clone)", After(visit, "show RestaurantHolder"));
				var back = After(output, "tap UI/Canvas/Panel/Ui_Restaurant/Cover/Leave");
				Assert.Contains("popups: LeaderboardsPopUp", back);
				Assert.Contains("Portrait/StatBar/Level  Text \"1\"", back);
				Assert.DoesNotContain("Cover/Leave", back.Substring(back.IndexOf("> show")));
			}
		}
	}

	/// <summary>
	/// The rules the shop and the restaurant's level rest on, in-process with an offline player: an item's state,
	/// the restaurant's value and the patron queue's levels.
	/// </summary>
	[Collection("Engine")]
	public class RestaurantRuleTests : IDisposable
	{
		static readonly Dictionary<Currency, int> Diamonds50 = new Dictionary<Currency, int> { { Currency.Premium, 50 } };
		readonly int value;
		static bool assetsReady;

		public RestaurantRuleTests()
		{
			if (Environment.GetEnvironmentVariable("GAME_DATA_DIR") == null)
				InProcess.OfflineData(Path.Combine(Path.GetTempPath(), "chef-restaurantrules"));
			if (Environment.GetEnvironmentVariable("PARSE_DATA") == null)
				Environment.SetEnvironmentVariable("PARSE_DATA", Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA_DIR"), "parse.json"));
			if (UserAssistant.User == null) UserAssistant.Login(null);
			if (!assetsReady)
			{
				// the restaurant's pieces and icons come in the bundles the game copies out of its resources at boot
				UnityEngine.Internal.EngineLoop.Reset();
				InProcess.Reachability();
				bool ready = false;
				LANTAVAN.AssetLibrary.AssetLibraryAssistant.Initialize(() => ready = true);
				for (int i = 0; i < 3000 && !ready; i++) UnityEngine.Internal.EngineLoop.Step();
				Assert.True(ready);
				assetsReady = true;
			}
			value = GameStateAssistant.RestaurantValue;
			RestaurantTierMediator.productTiers.Clear();
		}

		public void Dispose()
		{
			GameStateAssistant.SetRestaurantValue(value);
			RestaurantTierMediator.productTiers.Clear();
		}

		static RestaurantProduct Theme(string id, int tier, string country, int worth = 2500)
		{
			return new RestaurantThemeProduct(id, Diamonds50, tier, country, null, worth);
		}

		[Fact]
		public void ItemStateFollowsOwnershipVisibilityLockAndTierInThatOrder()
		{
			var french1 = Theme("hb.r.thm.fr.t1", 1, "FR");
			var french2 = Theme("hb.r.thm.fr.t2", 2, "FR", 10000);
			var french3 = Theme("hb.r.thm.fr.t3", 3, "FR", 20000);
			Assert.Equal(RestaurantAssetState.Purchasable, french1.GetState());
			// a tier more than one above the highest bought of its country and category is obscured
			Assert.Equal(RestaurantAssetState.Obscured, french2.GetState());
			RestaurantTierMediator.AddProduct(french1);
			Assert.Equal(RestaurantAssetState.Purchasable, french2.GetState());
			Assert.Equal(RestaurantAssetState.Obscured, french3.GetState());
			Assert.Equal(RestaurantAssetState.Obscured, Theme("hb.r.thm.cn.t2", 2, "CN", 10000).GetState());

			// Mexican items before seven chapters: the first tier is shown locked, the others hidden
			Assert.Equal(RestaurantAssetState.Locked, Theme("hb.r.thm.mx.t1", 1, "MX", 10000).GetState());
			var mexican2 = Theme("hb.r.thm.mx.t2", 2, "MX", 20000);
			Assert.Equal(RestaurantAssetState.Invisible, mexican2.GetState());
			// hidden too: an item without its icon, and one worth nothing
			Assert.Equal(RestaurantAssetState.Invisible, Theme("hb.r.thm.zz.t1", 1, "ZZ").GetState());
			Assert.Equal(RestaurantAssetState.Invisible, new RestaurantFeatureProduct("hb.r.ftr.md.ctree", Diamonds50, 3, "MD", false, 0, 0).GetState());

			// an owned item is owned whatever else holds
			var owned = WalletAssistant.DurablePurchases.Contains(mexican2.Id);
			WalletAssistant.AddDurablePurchase(mexican2.Id);
			try { Assert.Equal(RestaurantAssetState.Owned, mexican2.GetState()); }
			finally { if (!owned) WalletAssistant.DurablePurchases.Remove(mexican2.Id); }
		}

		[Fact]
		public void RestaurantValueSumsItsItemsAndAnUnvaluedItemIsWorthItsCoinPrice()
		{
			var prop = new RestaurantForegroundProduct("hb.r.prp.fr.t1.a", "", Diamonds50, 1, "FR", null, 150);
			var data = new RestaurantBuilding.RestaurantData(new List<RestaurantProduct> { Theme("hb.r.thm.fr.t1", 1, "FR"), prop, prop }, 3, 0);
			Assert.Equal(2800, RestaurantStatTracker.CalculateRestaurantValue(data));
			Assert.Equal(200, new RestaurantTableProduct("hb.r.tbl.fr.t1", new Dictionary<Currency, int> { { Currency.Standard, 200 } }, 1, "FR").Value);
			Assert.Equal(-1, new RestaurantTableProduct("hb.r.tbl.fr.t1", Diamonds50, 1, "FR").Value);
		}

		[Fact]
		public void PatronQueueLevelsClimbByEachLevelsCostAndAPreviewSavesNothing()
		{
			Assert.Equal(new[] { 288, 320, 370 }, new[] { PatronQueue.LevelCost(0), PatronQueue.LevelCost(1), PatronQueue.LevelCost(2) });
			// a value equal to a level's cost stays on that level, full
			Assert.Equal(1, PatronQueue.GetLevel(288));
			Assert.Equal(2, PatronQueue.GetLevel(289));
			Assert.Equal(3, PatronQueue.GetLevel(288 + 320 + 1));
			Assert.Equal(7, PatronQueue.GetLevel(2500));

			GameStateAssistant.SetRestaurantValue(0);
			Assert.Equal(1, PatronQueue.Level);
			Assert.Equal(7f, PatronQueue.PreviewPatronsInLine(2500).x);
			Assert.Equal(1, PatronQueue.Level);
			PatronQueue.AddProductValue(2500);
			Assert.Equal(2500, GameStateAssistant.RestaurantValue);
			Assert.Equal(7, PatronQueue.Level);
			Assert.Equal(70, PatronQueue.RewardBonus);
		}
	}
}
