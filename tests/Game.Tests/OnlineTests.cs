/*
 * Each test opens its own HostRun, starts its server and drives one or more game runs with
 * scripted commands ("wait n", "tap path", "type path text", "show"), then asserts on the run's
 * text output, the server log or the Parse file. Later Play calls in the same HostRun reuse the
 * player the earlier ones left, so a second run logs in instead of signing up. HostRun.Then
 * appends further commands to a canned start such as SignUp or LogIn. ServerLog is read under a
 * lock on itself.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>Online: the socket server stand-in runs, the Parse stand-in keeps the players. Frames run in real time.</summary>
	public class OnlineTests
	{
		[Fact]
		public void FirstStartSignsUpThroughTheComicAndTheNextLogsInAndFetches()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				// A fresh HostRun has no player yet, so this start goes through the sign-up and
				// the comic; the tip popup is dismissed before connecting, and each "show" adds
				// the current state to the output.
				var first = run.Play(false, "wait 12", "tap UI/Canvas/Popup/Ui_Tip40/NoThanks", "wait 1", HostRun.Connect, "wait 4", "show", "wait 9", "show");
				Assert.Contains("UserController - SignUp()", first);
				Assert.Contains("state: ComicState", first);
				Assert.Contains("state: LandingState", first);
				// The sign-up must have written a user record into the Parse file, not just logged
				// it.
				Assert.Contains("\"_User\"", File.ReadAllText(run.ParseFile));

				// Same HostRun, so the player from the first run exists: the start fetches that
				// user's data and skips both the sign-up and the comic.
				var second = run.Play(false, "wait 12", HostRun.Connect, "wait 6", "show");
				Assert.Contains("UserController - FetchUserData()", second);
				Assert.DoesNotContain("UserController - SignUp()", second);
				Assert.DoesNotContain("state: ComicState", second);
				Assert.Contains("state: LandingState", second);
			}
		}

		[Fact]
		public void RequiredVersionAboveTheBuildStopsBootAtTheUpdatePopup()
		{
			using (var run = new HostRun())
			{
				// Written before StartServer so the server starts with this config; boot must halt
				// in InitState at the update popup.
				File.WriteAllText(run.ParseFile, "{\"config\":{\"requiredVersionAndroid\":\"2.0.0\",\"binaryVersionAndroid\":\"2.0.0\"},\"classes\":{}}");
				run.StartServer();
				var output = run.Play(false, "wait 12", "show");
				Assert.Contains("popups: MajorUpdatePopup", output);
				Assert.Contains("state: InitState", output);
				Assert.DoesNotContain("Initialization Finished", output);
			}
		}

		[Fact]
		public void LogOutSendsTheCoinsToTheServerAndQuits()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				// Logs out through Options, Connect and the confirming first generic button, which
				// ends the game.
				var output = run.Play(false, HostRun.Then(HostRun.SignUp, "tap UI/Canvas/Popup/Ui_Announce/Panel/Close", "wait 2",
					"tap UI/Canvas/Panel/Ui_Landing/NavBar/Options", "wait 3", "tap UI/Canvas/Popup/Ui_Options/Panel/Connect",
					"tap UI/Canvas/Popup/Ui_Options/Panel/Close", "wait 3", "tap UI/Canvas/Popup/Ui_Generic/Panel/Buttons/GenericButton[0]", "wait 2"));
				Assert.Contains("Application.Quit", output);
				// The message sent at the quit may reach the server log after Play returns, so the
				// log is read half a second later.
				System.Threading.Thread.Sleep(500);
				lock (run.ServerLog) Assert.Matches("<- [0-9]+ 2 \\{\"UserID\"", run.ServerLog.ToString());
			}
		}
	
		[Fact]
		public void DailySignInCreditsTodaysGiftOnce()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				run.Play(false, HostRun.SignUp);
				const string Popup = "UI/Canvas/Popup/Ui_DailySignin/Panel/";
				var output = run.Play(false, HostRun.Then(HostRun.LogIn, "tap UI/Canvas/Panel/Ui_Landing/NavBar/DailySignin", "wait 3", "show",
					"tap " + Popup + "Sign", "wait 2", "show", "tap " + Popup + "Close", "wait 2",
					"tap UI/Canvas/Popup/Ui_Generic/Panel/Close", "wait 2",
					"tap UI/Canvas/Panel/Ui_Landing/NavBar/DailySignin", "wait 3", "show"));
				Assert.Contains("Days  Text \"本周已签到0/7天\"", output);
				// Cut at the Sign tap, so the checks below see only what followed it; the 0/7
				// above came from the first show.
				var signed = output.Substring(output.IndexOf("> tap " + Popup + "Sign"));
				Assert.Contains("Days  Text \"本周已签到1/7天\"", signed);
				Assert.Contains("签到成功", signed);
				// The last show is the reopened popup; it must still count one day and no longer
				// list the Sign button, matched after "(Clone)" is stripped from instantiated
				// names.
				var reopened = signed.Substring(signed.LastIndexOf("> show"));
				Assert.Contains("Days  Text \"本周已签到1/7天\"", reopened);
				Assert.DoesNotContain(Popup + "Sign  Button", reopened.Replace("(Clone)", ""));
			}
		}
	
		[Fact]
		public void BoosterBoughtWithDiamondsIsDebitedByTheServer()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				run.Play(false, HostRun.SignUp);
				var output = run.Play(false, HostRun.Then(HostRun.LogIn, "tap UI/Canvas/Panel/Ui_Landing/Map/Content/Panel0/Postcard/Grid/Level", "wait 3",
					"tap UI/Canvas/Popup/Ui_StartLevel/Panel/Play", "wait 8", "tap UI/Canvas/Panel/Ui_Game/Boosters/Spatula", "wait 3",
					"tap UI/Canvas/Popup/UI_BoosterPurchase/Panel/Slides/BoosterPurchaseSlide[0]/Buy", "wait 3", "show"));
				Assert.Contains("Panel/Success/Label  Text \"感谢购买！\"", output);
				// The server log must hold the 481 balance after the booster purchase.
				lock (run.ServerLog) Assert.Matches("-> [0-9]+ 8 \\{\"Diamond\":481\\}", run.ServerLog.ToString());
				// the server's count is the wallet's, kept over a restart
				var again = run.Play(false, HostRun.Then(HostRun.LogIn, "show " + MapRun.Diamonds));
				// A fresh start reads the Diamonds amount back from the server.
				Assert.Contains("Amount  [Text \"481\"]", again);
			}
		}
	
		[Fact]
		public void DiamondPacksAnswerUnpaid()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				run.Play(false, HostRun.SignUp);
				var output = run.Play(false, HostRun.Then(HostRun.LogIn, "tap UI/Canvas/Panel/Ui_Landing/NavBar/Shop", "wait 3",
					"tap UI/Canvas/Popup/UI_GlobalStore/Panel/Items/GlobalStoreItem[0]/Buy", "wait 3", "show"));
				// The pack purchase reports an unpaid payment and no currency is received.
				Assert.Contains("payment not completed", output);
				Assert.DoesNotContain("Currency:Received", output);
			}
		}
	
		[Fact]
		public void StoredAnnouncementShowsOnTheMapOnceADay()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				var first = run.Play(false, HostRun.Then(HostRun.SignUp, "wait 2", "show"));
				Assert.Contains("Ui_Announce(Clone)/Panel/Title  Text \"开服公告\"", first);

				// The second start on the same day reaches the map without the announcement popup.
				var second = run.Play(false, HostRun.Then(HostRun.LogIn, "show"));
				Assert.Contains("state: LandingState", second);
				Assert.DoesNotContain("Ui_Announce", second);
			}
		}

		[Fact]
		public void PromoCodeFromOptionsCreditsOnceAndShowsTheRefusals()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				const string Popup = "UI/Canvas/Popup/UI_PromoCode/Panel/";
				var output = run.Play(false, HostRun.Then(HostRun.SignUp, "tap UI/Canvas/Popup/Ui_Announce/Panel/Close", "wait 2",
					"tap UI/Canvas/Panel/Ui_Landing/NavBar/Options", "wait 3", "tap UI/Canvas/Popup/Ui_Options/Panel/PromoCode",
					"tap UI/Canvas/Popup/Ui_Options/Panel/Close", "wait 3", "tap " + Popup + "Apply", "wait 1", "show",
					"type " + Popup + "Code chef2017", "tap " + Popup + "Apply", "wait 2", "show", "wait 3", "tap " + Popup + "Apply", "wait 2", "show",
					"wait 3", "type " + Popup + "Code NOSUCH", "tap " + Popup + "Apply", "wait 2", "show"));
				// Splitting on "> show" leaves screens[0] as output before the first show, so
				// screens[1] to [4] follow in order: empty code, first use of chef2017, the same
				// code again, and an unknown code.
				var screens = output.Split("> show");
				Assert.Contains("Panel/Body  Text \"请输入代码！\"", screens[1]);
				Assert.Contains("Panel/Body  Text \"礼包兑换成功！\"", screens[2]);
				Assert.Contains("Panel/Body  Text \"兑换码已使用\"", screens[3]);
				Assert.Contains("Panel/Body  Text \"兑换码无效\"", screens[4]);
				// Exactly one credit message reaches the server, although the valid code was
				// applied twice.
				lock (run.ServerLog) Assert.Single(Regex.Matches(run.ServerLog.ToString(), "-> [0-9]+ 103 \\{\"Diamond\":"));
				// the game's logout log at the quit holds the 500 diamonds a new player has and the code's 50
				Assert.Contains("\"diamond\": 550", File.ReadAllText(run.ParseFile));
			}
		}

		[Fact]
		public void CoinsEarnedJustBeforeQuittingAreThereOnTheNextStart()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				const string Signin = "UI/Canvas/Popup/Ui_DailySignin/Panel/";
				// today's award and yesterday's made up (a Monday has none): coins whatever the day
				var first = run.Play(false, HostRun.Then(HostRun.SignUp, "tap UI/Canvas/Popup/Ui_Announce/Panel/Close", "wait 2",
					"tap UI/Canvas/Panel/Ui_Landing/NavBar/DailySignin", "wait 3", "tap " + Signin + "Sign", "wait 2", "tap " + Signin + "Resign", "wait 2",
					"tap " + Signin + "Close", "wait 2", "tap UI/Canvas/Popup/Ui_Generic/Panel/Close", "wait 2", "tap UI/Canvas/Popup/Ui_Generic/Panel/Close",
					"wait 2", "show", "tap UI/Canvas/Panel/Ui_Landing/NavBar/Options", "wait 3", "tap UI/Canvas/Popup/Ui_Options/Panel/Connect",
					"tap UI/Canvas/Popup/Ui_Options/Panel/Close", "wait 3", "tap UI/Canvas/Popup/Ui_Generic/Panel/Buttons/GenericButton[0]", "wait 2"));
				Assert.Contains("Application.Quit", first);
				// Reads the coin amount from the last show before the logout; the second start
				// must show that same number.
				var coins = Regex.Match(first.Substring(first.LastIndexOf("> show")), "Coins/Amount  Text \"([0-9]+)\"").Groups[1].Value;
				Assert.NotEqual("0", coins);

				var second = run.Play(false, HostRun.Then(HostRun.LogIn, "show"));
				Assert.Contains("Coins/Amount  Text \"" + coins + "\"", second.Substring(second.LastIndexOf("> show")));
			}
		}
	}
}
