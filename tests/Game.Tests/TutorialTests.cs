/*
 * Tests of the tutorial, achievement, profile, event and booster-unlock rules. TutorialTests drive
 * the whole game in the host against a started server, sending scripted input and waiting on its
 * screen dumps. TutorialRuleTests run the game's code in this process in the "Engine" collection,
 * and rebuild a fresh offline player before and after each test. Screen and Tap are how the
 * in-process tests see and touch popups. Screen runs the loop for a second and lists each active
 * Text by path. Tap finds an object by path, queues a pointer down and up on it, and runs the loop
 * again.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using LANTAVAN.Server;
using Mediators.Tutorial;
using Purchasing;
using UnityEngine;
using UnityEngine.Internal;
using UserInterface.System;
using Xunit;

namespace Game.Tests
{
	/// <summary>Online, in the host: a new player's intro tips in order, each closed by the player; the achievement popup from the map.</summary>
	public class TutorialTests
	{
		[Fact]
		public void NewPlayerSeesTheIntroTipsInOrderAndATapOrMatchClosesEach()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				using (var game = new LiveHost(run))
				{
					// Waits for a dump that shows the tip's button, and requires that same dump to
					// show the title state.
					Assert.Contains("state: TitleState", game.Until("Ui_Tip40(Clone)/NoThanks  Button"));
					game.Send("tap UI/Canvas/Popup/Ui_Tip40/NoThanks", "wait 1", HostRun.Connect);
					// The comic state must be reached with the tip already gone.
					Assert.DoesNotContain("Ui_Tip40", game.Until("state: ComicState"));
					game.Send("key Escape");
					game.Until("Ui_Tip0(Clone)/Body");
					game.Send("tap UI/Canvas/Popup/Ui_Tip0/Body");
					game.Until("Ui_Announce(Clone)/Panel/Close  Button");
					game.Send("tap UI/Canvas/Popup/Ui_Announce/Panel/Close");
					Assert.DoesNotContain("Ui_Tip0", game.Until("popups: none"));

					game.Send("tap UI/Canvas/Panel/Ui_Landing/Map/Content/Panel0/Postcard/Grid/Level");
					game.Until("Ui_StartLevel(Clone)/Panel/Play  Button");
					game.Send("wait 2", "tap UI/Canvas/Popup/Ui_StartLevel/Panel/Play");
					game.Until("Ui_Tip1(Clone)/Body");
					game.Until("TutorialSkipButton/Skip  Button", 10);
					game.Match();
					// The step-1 log line is awaited before the next tip is checked.
					game.UntilLogged("TutorialMediator - level1 step 1\n");
					// the tip stays until the player's next swap, whatever the first one's cascade matches
					Assert.DoesNotContain("Ui_Tip1", game.Until("popups: TipPopup (UI/Canvas/Popup/Ui_Tip2(Clone))\n", 20));
					game.Send("wait 3");
					Assert.Contains("popups: TipPopup (UI/Canvas/Popup/Ui_Tip2(Clone))\n", game.Until("Ui_Tip2(Clone)/Body"));
					// Tip2 is on screen, yet step 2 is not logged: it is recorded only on the
					// player's next match.
					Assert.DoesNotContain("level1 step 2", game.All);
					game.Match();
					Assert.DoesNotContain("Ui_Tip2", game.Until("Ui_Tip3(Clone)/Body", 20));
					game.Send("tap UI/Canvas/Popup/Ui_Tip3/Body");
					Assert.DoesNotContain("TutorialSkipButton/Skip", game.Until("popups: none"));

					// Each step line must appear, in the listed order, exactly once.
					var log = game.All;
					var steps = new[] { "intro step 0", "intro step 1 (set cleared)", "level1 step 0", "level1 step 1", "level1 step 2 (set cleared)" };
					int at = -1;
					foreach (var step in steps)
					{
						var line = "TutorialMediator - " + step + "\n";
						// IndexOf returns -1 when a line is missing, and -1 is not greater than
						// at, so a missing or out-of-order step fails here.
						Assert.True(log.IndexOf(line, at + 1, StringComparison.Ordinal) > at, step + " should come next:\n" + log);
						at = log.IndexOf(line, at + 1, StringComparison.Ordinal);
						// The found index must equal the last index, so a step that fired twice
						// fails.
						Assert.Equal(at, log.LastIndexOf(line, StringComparison.Ordinal));
					}
				}
			}
		}

		[Fact]
		public void TheAchievementPopupOpensFromTheMapWithEachKindsProgressAndTheChefTitles()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				const string Popup = "UI/Canvas/Popup/Ui_Achievement/";
				// After sign-up and closing the announcement, the achievements popup is shown
				// twice: once on its list tab and once after the ChefTitle tab.
				var output = run.Play(false, HostRun.Then(HostRun.SignUp, "tap UI/Canvas/Popup/Ui_Announce/Panel/Close", "wait 2",
					"tap UI/Canvas/Panel/Ui_Landing/NavBar/Achievements", "wait 3", "show", "tap " + Popup + "Tabs/ChefTitle", "wait 1", "show"));
				// Only the popup dump and what follows it are searched.
				var list = output.Substring(output.IndexOf("popups: AchievementPopup", StringComparison.Ordinal));
				Assert.Contains("Content/item0/Bar/Text  Text \"0/5\"", list);
				Assert.Contains("Content/item2/Bar/Text  Text \"0/50000\"", list);
				var titles = list.Substring(list.IndexOf("> tap " + Popup + "Tabs/ChefTitle", StringComparison.Ordinal));
				Assert.Contains("ChefTitle/Scroller/Content/item1/Title  Text", titles);
			}
		}
	}

	/// <summary>
	/// The rules the tutorial, achievement, profile and event features rest on, in-process on a fresh offline player, with the
	/// game's popups opened and tapped through the engine loop.
	/// </summary>
	[Collection("Engine")]
	public class TutorialRuleTests : IDisposable
	{
		/// <summary>
		/// A temp data folder shared by all the in-process tests.
		/// </summary>
		static readonly string DataDir = Path.Combine(Path.GetTempPath(), "chef-tutorialtests");

		/// <summary>
		/// The constructor and Dispose both reset the player, so each test starts and ends from the
		/// same fresh state.
		/// </summary>
		public TutorialRuleTests() { FreshPlayer(); }

		/// <summary>Leaves a fresh player behind too, as the other engine tests expect one (the intro set has no in-level steps).</summary>
		public void Dispose() { FreshPlayer(); }

		static void FreshPlayer()
		{
			// Offline data is set up only while no user is loaded yet.
			if (UserAssistant.User == null) InProcess.OfflineData(DataDir);
			InProcess.StoreContract();
			InProcess.FreshScene();
			AudioController.Instance.Init();
			InProcess.Reachability();
			// The saved player file is removed before logging in.
			File.Delete(Path.Combine(Application.persistentDataPath, "LocalUser"));
			UserAssistant.Login(null);
			TutorialMediator.Reset();
			SetLevel(0);
			// The achievement lists are cleared before reloading from the CSV, so progress from an
			// earlier test does not carry over.
			AchievementManager.Achievements.Clear();
			AchievementManager.Illustrateds.Clear();
			AchievementAssistant.LoadLocalCSV();
			AchievementManager.RefreshShowAchievements();
		}

		/// <summary>
		/// The static property is set by reflection, so null is passed as the target.
		/// </summary>
		static void SetLevel(int index) { typeof(MatchMediator).GetProperty("CurrentLevelIndex").SetValue(null, index); }

		/// <summary>Every active text under the scene roots, a line each: its path and its value.</summary>
		static string Screen()
		{
			// One second of loop lets freshly spawned popups build before the walk.
			EngineLoop.Run(1f);
			var sb = new StringBuilder();
			foreach (var root in EngineLoop.Roots)
				EngineLoop.Walk(root.transform, false, go =>
				{
					var text = go.GetComponent<UnityEngine.UI.Text>();
					// Each line is "path "value"" with a single space. That is why the asserts in
					// this class use one space, unlike the host's dumps.
					if (text != null) sb.Append(EngineLoop.PathOf(go)).Append(" \"").Append(text.text).Append("\"\n");
				});
			return sb.ToString();
		}

		static void Tap(string path)
		{
			var go = EngineLoop.FindByPath(path, false);
			// When the tap target is missing, the message includes the current screen.
			Assert.True(go != null, "nothing at " + path + ":\n" + Screen());
			var p = EngineLoop.ScreenPointOf(go);
			// A down and then an up at the same point make one tap. The loop run afterwards lets
			// its handlers act.
			Input.QueuePointer(p, true, go);
			Input.QueuePointer(p, false, go);
			EngineLoop.Run(1f);
		}

		[Fact]
		public void IntroStepsFireAtTheirPositionsOnceAndCheckpointsNoSetHoldsCountAsCleared()
		{
			Assert.False(TutorialMediator.CheckPointsCleared.Contains("intro"));
			// The restaurant checkpoint counts as cleared before anything fires, while intro does
			// not.
			Assert.True(TutorialMediator.CheckPointsCleared.Contains("restaurant"));
			Assert.False(TutorialMediator.CheckForStep(GamePosition.GameStart));

			Assert.True(TutorialMediator.CheckForStep(GamePosition.Title));
			Assert.Contains("Ui_Tip40(Clone)/Body", Screen());
			// The Title step fires only once, and showing the tip leaves TutorialIndex at 0.
			Assert.False(TutorialMediator.CheckForStep(GamePosition.Title));
			Assert.Equal(0, GameStateAssistant.TutorialIndex);

			// Closing Tip40 lets the Landing step fire. That clears intro, moves the index to 1,
			// and stops both steps firing again.
			Tap("UI/Canvas/Popup/Ui_Tip40/NoThanks");
			Assert.True(TutorialMediator.CheckForStep(GamePosition.Landing));
			var map = Screen();
			Assert.Contains("Ui_Tip0(Clone)/Body", map);
			Assert.DoesNotContain("Ui_Tip40", map);
			Assert.Equal(1, GameStateAssistant.TutorialIndex);
			Assert.True(TutorialMediator.CheckPointsCleared.Contains("intro"));
			Assert.False(TutorialMediator.CheckPointsCleared.Contains("level1"));
			Assert.False(TutorialMediator.CheckForStep(GamePosition.Landing));
			Assert.False(TutorialMediator.CheckForStep(GamePosition.Title));
		}

		const string Achievements = "UI/Canvas/Popup/Ui_Achievement/";

		[Fact]
		public void WonLevelsShowInTheAchievementPopupAndAFinishedRewardIsPaidOnce()
		{
			// what a won level reports: the session's score, then the level's stars
			for (int level = 0; level < 5; level++)
			{
				AchievementTriggers.UpdateScore(6000);
				// Five wins at 6000 give a score bar of 30000 (5 × 6000) against 50000, and a
				// levels bar of 5/5.
				Mediators.ProgressionMediator.CompleteLevel(level, 6000, 3);
			}
			AchievementTriggers.UpdateBomb();
			GameStateAssistant.UpdateVirtualGoods(BoosterType.Spatula, -5);
			int coins = Bank.Amount(Currency.Standard);

			PopupMachine.Spawn(new AchievementPopup());
			var list = Screen();
			Assert.Contains("Content/item0/Bar/Text \"5/5\"", list);
			Assert.Contains("Content/item2/Bar/Text \"30000/50000\"", list);
			Assert.Contains("Content/item5/Bar/Text \"1/10\"", list);
			Assert.Contains("Content/item6/Bar/Text \"5/5\"", list);
			// The score achievement is not finished, so it has no Reward button.
			Assert.Null(EngineLoop.FindByPath(Achievements + "Achievements/Scroller/Content/item2/Reward", false));

			// Claiming the finished levels achievement pays 50 coins, marks id 1 as got, and moves
			// its bar to the next tier, 5/15.
			Tap(Achievements + "Achievements/Scroller/Content/item0/Reward");
			Assert.Equal(coins + 50, Bank.Amount(Currency.Standard));
			Assert.True(AchievementAssistant.IsGot(1));
			var claimed = Screen();
			Assert.Contains("Content/item0/Bar/Text \"5/15\"", claimed);
			Assert.Null(EngineLoop.FindByPath(Achievements + "Achievements/Scroller/Content/item0/Reward", false));

			// a diamond reward needs the server's word: offline it is refused and stays unclaimed
			Tap(Achievements + "Achievements/Scroller/Content/item6/Reward");
			Assert.False(AchievementAssistant.IsGot(8));
			Assert.Equal(coins + 50, Bank.Amount(Currency.Standard));

			Tap(Achievements + "Tabs/ChefTitle");
			var titles = Screen();
			Assert.Contains("ChefTitle/Scroller/Content/item1/Title", titles);
			Assert.Contains("ChefTitle/Scroller/Content/item0/Row2/Card0/Name", titles);
			Tap(Achievements + "Close");

			// Reopening the popup shows the claim kept and the coins unchanged, so the reward was
			// paid once.
			PopupMachine.Spawn(new AchievementPopup());
			Assert.Contains("Content/item0/Bar/Text \"5/15\"", Screen());
			Assert.Equal(coins + 50, Bank.Amount(Currency.Standard));
		}

		[Fact]
		public void AProfileNameWithABannedWordIsRefusedAndAPlainOneSaved()
		{
			const string Profile = "UI/Canvas/Popup/UI_UserInfo/Panel/";
			// The name is kept so the refusal can be checked against it.
			string name = UserInfoAssistant.UserName;
			PopupMachine.Spawn(new UserInfoPopup());
			Screen();
			var input = EngineLoop.FindByPath(Profile + "Name", false).GetComponent<UnityEngine.UI.InputField>();
			input.text = "超级管理员";
			Tap(Profile + "Save");
			var refused = Screen();
			// The banned name brings up a generic popup, leaves the profile open, and leaves the
			// saved name unchanged.
			Assert.Contains("Ui_Generic(Clone)/Panel/Body \"昵称含有非法字词，请重新输入！\"", refused);
			Assert.Contains("UI_UserInfo(Clone)", refused);
			Assert.Equal(name, UserInfoAssistant.UserName);

			EngineLoop.Run(3f);
			input.text = "小厨师";
			Tap(Profile + "Save");
			Assert.Contains("\"保存成功！\"", Screen());
			Assert.Equal("小厨师", UserInfoAssistant.UserName);
		}

		static void Until(Func<bool> done)
		{
			// Steps the engine loop until done() holds or 20 seconds pass, sleeping 2 ms between
			// steps. done() is checked again so that a late success still passes.
			for (var clock = Stopwatch.StartNew(); !done() && clock.Elapsed.TotalSeconds < 20; System.Threading.Thread.Sleep(2)) EngineLoop.Step();
			Assert.True(done());
		}

		[Fact]
		public void ACollectionEventRunsInItsWindowCountsItsChipsAndPaysEachRewardOnce()
		{
			using (var run = new HostRun())
			{
				// the seeded Dumpling event comes from the Parse server, fetched while the game server answers
				run.StartServer();
				// These variables point the in-process game at this run's server and data file.
				Environment.SetEnvironmentVariable("CHEF_SERVER", run.ChefServer);
				Environment.SetEnvironmentVariable("PARSE_DATA", run.ParseFile);
				FreshPlayer();
				// An object carrying the initialization components starts the connection.
				var boot = new GameObject("ServerInitialization");
				boot.AddComponent<Parse.ParseInitializeBehaviour>();
				boot.AddComponent<ServerInitialization>();
				Until(() => LANTAVAN.Utilities.Reachability.IsReachable(false));
				ServerResult fetched = null;
				// The callback stores the fetch result, which the next wait polls for.
				EventAssistant.Init(r => fetched = r);
				Until(() => fetched != null);
				Assert.True(fetched.isSuccessful, fetched.error);

				try
				{
					LANTAVAN.EventSystem.EventMediator.Init();
					// No event shows on the landing screen before the levels are won; after 12
					// wins, Dumpling does.
					Assert.Null(LANTAVAN.EventSystem.EventMediator.GetLandingButtonEvent());
					for (int level = 0; level < 12; level++) Mediators.ProgressionMediator.CompleteLevel(level, 6000, 3);
					LANTAVAN.EventSystem.EventMediator.Init();
					var dumpling = LANTAVAN.EventSystem.EventMediator.GetLandingButtonEvent();
					Assert.Equal("Dumpling", dumpling.GetName());

					// chips destroyed on the board: only the event's colour (1) counts
					var destroyed = (Action<int>)typeof(Chip).GetField("OnChipDestroy", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
					destroyed(0);
					destroyed(1);
					destroyed(1);
					Assert.Equal(2, dumpling.GetEventProgressInt());
					int coins = Bank.Amount(Currency.Standard), spatulas = GameStateAssistant.GetBoosterCount(BoosterType.Spatula);
					// At 2 of 3, the information popup opens and no reward popup appears.
					LANTAVAN.EventSystem.EventMediator.CheckEventProgress();
					var first = Screen();
					Assert.Contains("UI_DumplingEvent_Information(Clone)", first);
					Assert.Contains("Panel/Progress \"2/3\"", first);
					Assert.DoesNotContain("UI_DumplingEvent_Reward", first);
					Tap("UI/Canvas/Popup/UI_DumplingEvent_Information/Panel/Close");

					// A third chip completes the set. The reward popup opens and pays 100 coins
					// and one spatula.
					destroyed(1);
					LANTAVAN.EventSystem.EventMediator.CheckEventProgress();
					Assert.Contains("UI_DumplingEvent_Reward(Clone)", Screen());
					Assert.Equal(coins + 100, Bank.Amount(Currency.Standard));
					Assert.Equal(spatulas + 1, GameStateAssistant.GetBoosterCount(BoosterType.Spatula));
					Tap("UI/Canvas/Popup/UI_DumplingEvent_Reward/Panel/Collect");
					// Checking again after Collect pays nothing more.
					LANTAVAN.EventSystem.EventMediator.CheckEventProgress();
					Assert.DoesNotContain("UI_DumplingEvent_Reward", Screen());
					Assert.Equal(coins + 100, Bank.Amount(Currency.Standard));

					// on a level's board the event's chip stands in for orange, and three matched count three
					var board = LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>("Level12").GetComponent<LevelPrefab>();
					var profile = board.profile;
					board.profile = MatchTests.Profile("OOBO");
					try
					{
						Assert.True(MatchMediator.LoadLevel(12));
						EngineLoop.Run(0.5f);
						Assert.Equal("ChipDumpling", FieldAssistant.main.GetSlot(0, 0).GetChip().GetComponent<SpriteRenderer>().sprite.name);
						MatchTests.Drag(2, 0, 3, 0);
						// Progress goes from 3 to 6 with the three matched event chips.
						Assert.Equal(6, dumpling.GetEventProgressInt());
					}
					finally { board.profile = profile; }

					PopupMachine.Spawn(new MessagesPopup(null));
					Screen();
					Tap("UI/Canvas/Popup/Ui_Messages/Panel/Tabs/Events");
					var inbox = Screen();
					Assert.Contains("EventMessageSlide(Clone)/Header \"饺子节开始啦！\"", inbox);
					Assert.Contains("EventMessageSlide(Clone)/Body \"在关卡中消除饺子，集满即可领取奖励。\"", inbox);

					// past its end the event is dropped and stops counting
					BraleTix.Net.NetManager.Instance.ServerTimeUTC = new DateTime(2100, 1, 1, 0, 0, 0, DateTimeKind.Utc);
					LANTAVAN.EventSystem.EventMediator.CheckEventProgress();
					Assert.Null(LANTAVAN.EventSystem.EventMediator.GetLandingButtonEvent());
					Assert.Empty(LANTAVAN.EventSystem.EventMediator.GetCurrentEvents());
					Assert.Null(typeof(Chip).GetField("OnChipDestroy", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
				}
				finally
				{
					// Server time is restored, and the server address is pointed at a free port.
					// The test waits until the server is unreachable.
					BraleTix.Net.NetManager.Instance.ServerTimeUTC = DateTime.UtcNow;
					// offline again, as the other engine tests begin
					Environment.SetEnvironmentVariable("CHEF_SERVER", "127.0.0.1:" + HostRun.FreePort());
					Until(() => !LANTAVAN.Utilities.Reachability.IsReachable(false));
				}
			}
		}

		[Fact]
		public void TheDebugPanelAsksFirstAndThenOpensNothing()
		{
			var landing = new GameObject("Landing").AddComponent<UserInterface.States.LandingControl>();
			// Opening the debug panel first asks through a generic popup. Confirming with
			// GenericButton[1] closes it and leaves no popup active.
			landing.OpenTestPopup();
			var asked = Screen();
			Assert.Contains("Ui_Generic(Clone)/Panel/Body \"Wanna open the debug panel?\"", asked);
			Assert.Matches("GenericButton[^/]*\\[1\\]/[^\n]*\"Yea Okay\"", asked);
			Tap("UI/Canvas/Popup/Ui_Generic/Panel/Buttons/GenericButton[1]");
			var after = Screen();
			Assert.DoesNotContain("Ui_Generic", after);
			Assert.DoesNotContain("Ui_GameDebug", after);
			Assert.False(PopupMachine.IsPopupActive);
		}

		[Fact]
		public void InALevelATipStaysThroughItsSwapsCascadeAndTheNextWaitsForThePlayersNextSwap()
		{
			// With index 1 on level 0, GameStart shows Tip1.
			GameStateAssistant.TutorialIndex = 1;
			SetLevel(0);
			var session = new GameObject("Session").AddComponent<SessionAssistant>();
			int coins = Bank.Amount(Currency.Standard);
			Assert.True(TutorialMediator.CheckForStep(GamePosition.GameStart));
			Assert.Contains("Ui_Tip1(Clone)", Screen());

			// one swap, and the matches its cascade makes: what SessionAssistant reports for each
			session.swapEvent = 1;
			// Two matches from swap 1 replace Tip1 with Tip2. A third match from the same swap
			// keeps Tip2, and the index stays at 1.
			MatchMediator.Matched();
			MatchMediator.Matched();
			var second = Screen();
			Assert.Contains("Ui_Tip2(Clone)", second);
			Assert.DoesNotContain("Ui_Tip1", second);
			MatchMediator.Matched();
			Assert.Contains("Ui_Tip2(Clone)", Screen());
			Assert.Equal(1, GameStateAssistant.TutorialIndex);

			// A new swap number advances to Tip3, moves the index to 2, and pays 100 coins.
			session.swapEvent = 2;
			MatchMediator.Matched();
			var third = Screen();
			Assert.Contains("Ui_Tip3(Clone)", third);
			Assert.DoesNotContain("Ui_Tip2", third);
			Assert.Equal(2, GameStateAssistant.TutorialIndex);
			Assert.Equal(coins + 100, Bank.Amount(Currency.Standard));
			Tap("UI/Canvas/Popup/Ui_Tip3/Body");
			Assert.DoesNotContain("Ui_Tip3", Screen());
		}

		[Fact]
		public void ABoosterUnlockGrantsItsBoostersOnceFromItsLevelOn()
		{
			int spatulas = GameStateAssistant.GetBoosterCount(BoosterType.Spatula);
			// Level index 2 unlocks nothing.
			SetLevel(2);
			Assert.False(TutorialMediator.CheckForStep(GamePosition.PostGame));
			Assert.Equal(spatulas, GameStateAssistant.GetBoosterCount(BoosterType.Spatula));

			SetLevel(3);
			// At index 3, the unlock grants 3 spatulas, marks UN_SPATULA complete, and shows its
			// popup.
			Assert.True(TutorialMediator.CheckForStep(GamePosition.PostGame));
			Assert.Equal(spatulas + 3, GameStateAssistant.GetBoosterCount(BoosterType.Spatula));
			Assert.True(TutorialMediator.IsNonLinTuteComplete(TutorialData.UN_SPATULA));
			Assert.Contains("Ui_BoosterUnlocked(Clone)", Screen());

			// A second check grants nothing more.
			Assert.False(TutorialMediator.CheckForStep(GamePosition.PostGame));
			Assert.Equal(spatulas + 3, GameStateAssistant.GetBoosterCount(BoosterType.Spatula));
		}
	}
}
