using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A level from the map to its end, in the host as a player plays it: online (the Play path needs the socket server),
	/// reading the board and dragging chips that make a line.
	/// </summary>
	public class LevelTests
	{
		const string Map = "UI/Canvas/Panel/Ui_Landing/Map/Content/Panel0/Postcard/Grid/";
		const string Start = "UI/Canvas/Popup/Ui_StartLevel/Panel/";
		const string Game = "UI/Canvas/Panel/Ui_Game/";

		/// <summary>Signs up, skips the comic, closes the map's first tip and the day's announcement.</summary>
		static LiveHost ToTheMap(HostRun run)
		{
			run.StartServer();
			var game = new LiveHost(run);
			try
			{
				game.Until("Ui_Tip40(Clone)/NoThanks  Button");
				game.Send("wait 1", "tap UI/Canvas/Popup/Ui_Tip40/NoThanks", "wait 1", HostRun.Connect);
				game.Until("state: ComicState");
				game.Send("key Escape");
				game.Until("Ui_Tip0(Clone)/Body");
				game.Send("wait 1", "tap UI/Canvas/Popup/Ui_Tip0/Body");
				game.Until("Ui_Announce(Clone)/Panel/Close  Button");
				game.Send("wait 1", "tap UI/Canvas/Popup/Ui_Announce/Panel/Close");
				game.Until(x => x.Contains("popups: none"), "the map with no popup");
				return game;
			}
			catch { game.Dispose(); throw; }
		}

		/// <summary>Opens the level's start panel from the map (unless it is open), taps Play, and waits for the board to take swaps.</summary>
		static string Play(LiveHost game, string level)
		{
			if (level != null) game.Send("tap " + Map + level);
			game.Until("Ui_StartLevel(Clone)/Panel/Play  Button");
			// the panel takes the tap once it has opened
			game.Send("wait 1", "tap " + Start + "Play");
			return Board(game);
		}

		/// <summary>Waits until the board takes swaps: the start panel and the opening strip have gone.</summary>
		static string Board(LiveHost game)
		{
			return game.Until(x => x.Contains("state: GameState") && x.Contains("Ui_Game(Clone)/Moves/Count") && !x.Contains("StartLevelPopup") && !x.Contains("WinStripPopup"),
				"the level with the start panel and the opening strip gone");
		}

		/// <summary>Drags a pair of chips that makes a line and waits until the score has gone up.</summary>
		static string Move(LiveHost game, string scoreBefore)
		{
			var board = game.Ask("show MatchThree/Field");
			var move = LiveHost.FindMove(board);
			Assert.True(move != null, "the board should have a move:\n" + board);
			game.Send("drag MatchThree/Field/Slot_" + move[0] + " MatchThree/Field/Slot_" + move[1]);
			return game.Until(x => !x.Contains("Score/Count  Text \"" + scoreBefore + "\""), "a score above " + scoreBefore, 15);
		}

		/// <summary>Plays moves (tapping away a tutorial tip that stays) until the screen shows the text, or the other one; returns that screen.</summary>
		static string PlayUntil(LiveHost game, string text, int moves, bool onJelly = true, string other = null)
		{
			Func<string, bool> shows = x => x.Contains(text) || (other != null && x.Contains(other));
			string last = null;
			for (int i = 0; i < moves; i++)
			{
				var screen = game.Ask("show");
				if (shows(screen)) return screen;
				var tip = Regex.Match(screen, @"(UI/Canvas/Popup/Ui_Tip[0-9]+)\(Clone\)/Body");
				if (tip.Success && screen == last) game.Send("tap " + tip.Groups[1].Value + "/Body");
				var board = game.Ask("show MatchThree/Field");
				var move = (onJelly ? null : LiveHost.FindMove(board, false)) ?? LiveHost.FindMove(board);
				if (move != null) game.Send("drag MatchThree/Field/Slot_" + move[0] + " MatchThree/Field/Slot_" + move[1]);
				game.Ask("wait 1.5");
				last = screen;
			}
			return game.Until(shows, text, 20);
		}

		/// <summary>Taps the game screen's help and returns the goal help it opens, closed again.</summary>
		static string GoalHelp(LiveHost game)
		{
			game.Send("tap " + Game + "GoalHelp");
			var help = game.Until("Ui_Generic(Clone)/Panel/Body");
			game.Send("wait 1", "tap UI/Canvas/Popup/Ui_Generic/Panel/Close");
			game.Until(x => !x.Contains("GenericPopup"), "the help closed");
			return help;
		}

		/// <summary>The player's diamonds after each of the server's mall-buy answers.</summary>
		static int[] Diamonds(HostRun run)
		{
			lock (run.ServerLog)
				return Regex.Matches(run.ServerLog.ToString(), "-> [0-9]+ 8 \\{\"Diamond\":([0-9]+)\\}").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
		}

		/// <summary>The number a text shows; -1 when it shows none.</summary>
		static int Number(string screen, string what)
		{
			var m = Regex.Match(screen, what + "  Text \"([0-9]+)\"");
			return m.Success ? int.Parse(m.Groups[1].Value) : -1;
		}

		/// <summary>
		/// On the first level: the start panel shows the level, its target, its goal's help and
		/// the pre-level boosters locked (each unlocks when a later level is won), and takes Play only once it has opened;
		/// a swap scores and spends a move; the game screen's help tells the score goal; pause resumes, and quitting after
		/// a move loses the level.
		/// </summary>
		[Fact]
		public void AStartedLevelScoresASwapThenPausesAndQuits()
		{
			using (var run = new HostRun())
			using (var game = ToTheMap(run))
			{
				// Play tapped while the panel still opens is not taken: the level would start under a panel that never closes
				game.Send("tap " + Map + "Level", "tap " + Start + "Play");
				var panel = game.Until("Ui_StartLevel(Clone)/Panel/Play  Button");
				game.Ask("wait 2");
				var notStarted = game.Ask("show");
				Assert.Contains("state: LandingState", notStarted);
				Assert.Contains("Lives/Life/Amount  Text \"5\"", notStarted);
				Assert.Contains("Ui_StartLevel(Clone)/Panel/Title  Text \"第1关\"", panel);
				Assert.Contains("Ui_StartLevel(Clone)/Panel/Target/Score  Text \"2000\"", panel);
				Assert.Contains("Ui_StartLevel(Clone)/Panel/Boosters/Firework  Button (not interactable)", panel);

				game.Send("wait 1", "tap " + Start + "Objective");
				Assert.Contains("Ui_Generic(Clone)/Panel/Body  Text \"在步数用完前达到目标分数。\"", game.Until("Ui_Generic(Clone)/Panel/Body"));
				game.Send("wait 1", "tap UI/Canvas/Popup/Ui_Generic/Panel/Close");
				game.Until(x => !x.Contains("GenericPopup"), "the help closed");
				game.Send("tap " + Start + "Boosters/Firework/Locked");
				Assert.Contains("popups: StartLevelPopup (UI/Canvas/Popup/Ui_StartLevel(Clone)), GenericPopup", game.Until("GenericPopup"));
				game.Send("wait 1", "tap UI/Canvas/Popup/Ui_Generic/Panel/Close");
				game.Until(x => !x.Contains("GenericPopup"), "the locked booster's note closed");

				var level = Play(game, null);
				Assert.Contains("Moves/Count  Text \"15\"", level);
				Assert.Contains("Score/Count  Text \"0\"", level);
				var after = Move(game, "0");
				Assert.Matches("Score/Count  Text \"[1-9][0-9]*\"", after);
				Assert.Contains("Moves/Count  Text \"14\"", after);
				// the pause popup waits its turn behind the first level's tutorial tips, which close on the next matches
				PlayUntil(game, "popups: none", 8);
				Assert.Contains("Ui_Generic(Clone)/Panel/Body  Text \"在步数用完前达到目标分数。\"", GoalHelp(game));

				game.Send("tap " + Game + "Settings");
				game.Until("Ui_Pause(Clone)/Panel/Continue  Button");
				game.Send("wait 1", "tap UI/Canvas/Popup/Ui_Pause/Panel/Continue");
				game.Until("popups: none");
				game.Send("tap " + Game + "Settings");
				game.Until("Ui_Pause(Clone)/Panel/Exit  Button");
				game.Send("wait 1", "tap UI/Canvas/Popup/Ui_Pause/Panel/Exit");
				game.Until("Ui_Lose(Clone)/Panel/Quit/Quit  Button");
				game.Send("wait 1", "tap UI/Canvas/Popup/Ui_Lose/Panel/Quit/Quit");
				game.Until("Ui_LoseFinal(Clone)/Panel/Next  Button");
				game.Send("wait 1", "tap UI/Canvas/Popup/Ui_LoseFinal/Panel/Next");
				game.Until(x => x.Contains("state: LandingState") && x.Contains("Postcard/Grid/Level  Button"), "the map");
			}
		}

		/// <summary>
		/// On the first level an in-game booster bought with diamonds goes off at once and its bombs
		/// score; the level, played out, is won, pays coins and opens the second on the map; the second, whose help tells
		/// its jelly goal, lost when its moves run out (played away from its jelly), sells more moves for diamonds through
		/// the server, and play goes on.
		/// </summary>
		[Fact]
		public void ABoughtBoosterScoresAWonLevelPaysAndOpensTheNextAndALostOneSellsMoreMoves()
		{
			using (var run = new HostRun())
			using (var game = ToTheMap(run))
			{
				Play(game, "Level");
				// the first level's tutorial tips close on the next matches
				var quiet = PlayUntil(game, "popups: none", 8);
				int score = Number(quiet, "Score/Count"), moves = Number(quiet, "Moves/Count");
				game.Send("tap " + Game + "Boosters/Airdrop");
				game.Until("UI_BoosterPurchase(Clone)/Panel/Slides/BoosterPurchaseSlide(Clone)/Buy  Button");
				game.Send("wait 1", "tap UI/Canvas/Popup/UI_BoosterPurchase/Panel/Slides/BoosterPurchaseSlide[0]/Buy");
				game.Until("UI_BoosterPurchase(Clone)/Panel/Success/Okay  Button");
				game.Send("wait 1", "tap UI/Canvas/Popup/UI_BoosterPurchase/Panel/Success/Okay");
				var bombed = game.Until(x => x.Contains("popups: none") && Number(x, "Score/Count") > score + 1000, "the airdrop's bombs scored", 20);
				Assert.Equal(moves, Number(bombed, "Moves/Count"));
				lock (run.ServerLog) Assert.Matches("-> [0-9]+ 8 \\{\"Diamond\":480\\}", run.ServerLog.ToString());

				// the goal is a score at the end of the moves: another airdrop if one was not enough
				for (int i = 0; i < 2 && Number(bombed, "Score/Count") < 2000; i++)
				{
					game.Send("tap " + Game + "Boosters/Airdrop");
					game.Until("UI_BoosterPurchase(Clone)/Panel/Slides/BoosterPurchaseSlide(Clone)/Buy  Button");
					game.Send("wait 1", "tap UI/Canvas/Popup/UI_BoosterPurchase/Panel/Slides/BoosterPurchaseSlide[0]/Buy");
					game.Until("UI_BoosterPurchase(Clone)/Panel/Success/Okay  Button");
					game.Send("wait 1", "tap UI/Canvas/Popup/UI_BoosterPurchase/Panel/Success/Okay");
					bombed = game.Until(x => x.Contains("popups: none") && Number(x, "Score/Count") > Number(bombed, "Score/Count"), "the airdrop's bombs scored", 20);
				}
				PlayUntil(game, "Ui_Win(Clone)/Panel/Next  Button", 25);
				// the reward counts up on the win panel
				var won = game.Until(x => Number(x, "Ui_Win\\(Clone\\)/Panel/Reward/Value") > 0, "the reward");
				Assert.Contains("Ui_Win(Clone)/Panel/Title  Text \"过关！\"", won);
				Assert.True(Number(won, "CurrencyBar/Bar/Coins/Amount") > 0, won);
				game.Send("wait 1", "tap UI/Canvas/Popup/Ui_Win/Panel/Next");
				var map = game.Until("Ui_RateRequest(Clone)/Panel/MaybeLater  Button");
				Assert.Matches(@"Grid/Level\(Clone\)\[0\]  Button\r?\n", map);
				game.Send("wait 1", "tap UI/Canvas/Popup/Ui_RateRequest/Panel/MaybeLater");
				game.Until(x => !x.Contains("RateRequestPopup"), "the rating request closed");

				Play(game, "Level(Clone)[0]");
				Assert.Contains("Ui_Generic(Clone)/Panel/Body  Text \"在步数用完前清除所有油渍。\"", GoalHelp(game));
				// falling chips may still clear all the jelly: a won round is played again
				string lost = null;
				for (int round = 0; round < 4 && (lost == null || !lost.Contains("LosePopup")); round++)
				{
					if (lost != null) { game.Send("wait 1", "tap UI/Canvas/Popup/Ui_Win/Panel/Retry"); Board(game); }
					lost = PlayUntil(game, "Ui_Lose(Clone)/Panel/Standard/Offer  Button", 40, false, "Ui_Win(Clone)/Panel/Retry  Button");
				}
				Assert.Contains("Moves/Count  Text \"0\"", lost);
				int diamonds = Diamonds(run).Last();
				game.Send("wait 1", "tap UI/Canvas/Popup/Ui_Lose/Panel/Standard/Offer");
				var more = game.Until(x => !x.Contains("LosePopup") && !x.Contains("Moves/Count  Text \"0\""), "more moves bought");
				int bought = Number(more, "Moves/Count");
				Assert.True(bought > 0, more);
				Assert.True(Diamonds(run).Last() < diamonds, "the server debits the moves");
				PlayUntil(game, "Moves/Count  Text \"" + (bought - 1) + "\"", 3);
			}
		}
	}
}
