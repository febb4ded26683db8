using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Internal;
using UserInterface.System;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The match-3 rules, in-process: a board laid out cell by cell in a LevelProfile, loaded by MatchMediator.LoadLevel
	/// with the real MatchThree prefabs, and swapped with pointer events as the host's drag sends them.
	/// A test writes board rows from the bottom up (field y = 0 first; the profile's rows run top down); letters are
	/// colours: R O Y G B P = 0..5.
	/// Unless a test says otherwise no slot generates chips, so nothing random comes in.
	/// </summary>
	[Collection("Engine")]
	public class MatchTests : IDisposable
	{
		const string Colors = "ROYGBP";
		const int Blue = 4;
		/// <summary>Rows without lines or moves of their own (top first); a test writes its cells over them.</summary>
		static readonly string[] Background = { "RORORO", "YGYGYG", "RORORO", "YGYGYG", "RORORO", "YGYGYG" };

		readonly LevelPrefab level;
		readonly LevelProfile original;

		static readonly string DataDir = Path.Combine(Path.GetTempPath(), "chef-matchtests");
		static bool loggedIn;

		public MatchTests()
		{
			if (!loggedIn)
			{
				// A fresh player, as the boot makes one offline: the win and loss screens read the user's records.
				if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
				Directory.CreateDirectory(DataDir);
				Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
				Environment.SetEnvironmentVariable("GAME_ASSETS", Path.Combine(HostRun.RepoRoot, "Assets"));
				Environment.SetEnvironmentVariable("CHEF_SERVER", "127.0.0.1:" + HostRun.FreePort());
				LANTAVAN.Server.UserAssistant.Login(null);
				LANTAVAN.Server.AchievementAssistant.LoadLocalCSV();
				loggedIn = true;
			}
			ResetGame();
			level = LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>("Level0").GetComponent<LevelPrefab>();
			original = level.profile;
		}

		public void Dispose()
		{
			level.profile = original;
			ResetGame();
		}

		static void ResetGame()
		{
			EngineLoop.Reset();
			UnityEngine.Random.seed = 7;
			// what the boot scene holds and the boot starts, that the level's code reaches
			var reachability = new GameObject("Reachability");
			reachability.AddComponent(PrefabLoader.FindType("InternetReachabilityVerifier"));
			reachability.AddComponent<LANTAVAN.Utilities.Reachability>();
			AudioController.Instance.Init();
			MatchMediator.InputStop = false;
			ControlAssistant.LockGameControl = false;
			foreach (var name in new[] { "_popupBuffer", "_concurrentBuffer", "_activePopups" })
			{
				var list = typeof(PopupMachine).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				list.GetType().GetMethod("Clear").Invoke(list, null);
			}
		}

		// ---- the board ----

		/// <summary>A 6x6 profile: the background with these rows written over it from the bottom row up ('.' keeps the background).</summary>
		internal static LevelProfile Profile(params string[] bottomUp)
		{
			var p = new LevelProfile { width = 6, height = 6, chipCount = 6, target = FieldTarget.Score, limitation = Limitation.Moves, moveCount = 5 };
			for (int x = 0; x < 12; x++) p.SetGenerator(x, 0, false);
			for (int y = 0; y < 6; y++)
				for (int x = 0; x < 6; x++)
				{
					char c = y < bottomUp.Length && x < bottomUp[y].Length && bottomUp[y][x] != '.' ? bottomUp[y][x] : Background[5 - y][x];
					p.SetChip(x, 5 - y, Colors.IndexOf(c) + 1);
				}
			return p;
		}

		/// <summary>Field cell (x, y), y up, in the profile's rows (row 0 on top).</summary>
		static int Row(int y) { return 5 - y; }

		void Play(LevelProfile p)
		{
			level.profile = p;
			Assert.True(MatchMediator.LoadLevel(0));
			EngineLoop.Run(0.5f);
			Assert.NotNull(Session);
			Assert.True(Session.CanIWait(), "the board should be quiet before the first swap");
		}

		static string Dump()
		{
			var sb = new System.Text.StringBuilder();
			for (int y = 5; y >= 0; y--)
			{
				for (int x = 0; x < 6; x++) { var c = At(x, y); sb.Append((c == null ? "." : c.GetName()).PadRight(18)); }
				sb.AppendLine();
			}
			sb.AppendLine("score " + Session.score + " moves " + Session.MovesRemaining);
			return sb.ToString();
		}

		static SessionAssistant Session { get { return SessionAssistant.main; } }
		static FieldAssistant Field { get { return FieldAssistant.main; } }
		static Chip At(int x, int y) { return Field.GetSlot(x, y).GetChip(); }

		static GameObject SlotObject(int x, int y)
		{
			var go = EngineLoop.FindByPath("MatchThree/Field/Slot_" + x + "_" + y, false);
			Assert.NotNull(go);
			return go;
		}

		/// <summary>A finger pressed on one slot, moved onto its neighbour and lifted, as the host's drag does; then the board settles.</summary>
		internal static void Drag(int x1, int y1, int x2, int y2, float settle = 3f, Action eachFrame = null)
		{
			GameObject a = SlotObject(x1, y1), b = SlotObject(x2, y2);
			Vector3 pa = EngineLoop.ScreenPointOf(a), pb = EngineLoop.ScreenPointOf(b);
			Input.QueuePointer(pa, true, a);
			for (int i = 1; i <= 4; i++) Input.QueuePointer(Vector3.Lerp(pa, pb, i / 4f), true, i < 2 ? a : b);
			Input.QueuePointer(pb, false, b);
			for (int i = 0; i < settle / EngineLoop.FrameTime; i++)
			{
				EngineLoop.Step();
				if (eachFrame != null) eachFrame();
			}
			Assert.True(Session.CanIWait() || Session.IsGameOver, "the board should have settled:\n" + Dump());
		}

		/// <summary>Every chip on the board and its cell.</summary>
		static Dictionary<Chip, (int x, int y)> Snapshot()
		{
			var d = new Dictionary<Chip, (int, int)>();
			for (int x = 0; x < 6; x++)
				for (int y = 0; y < 6; y++)
				{
					var c = At(x, y);
					if (c != null) d[c] = (x, y);
				}
			return d;
		}

		/// <summary>The cells whose chips (as they stood after the swap) are no longer on the board.</summary>
		static HashSet<(int, int)> Gone(Dictionary<Chip, (int x, int y)> before, (int, int) a, (int, int) b)
		{
			var now = new HashSet<Chip>(Field.GetAllChips());
			return new HashSet<(int, int)>(before.Where(e => !now.Contains(e.Key)).Select(e => e.Value == a ? b : e.Value == b ? a : e.Value));
		}

		static HashSet<(int, int)> Cells(IEnumerable<(int, int)> cells) { return new HashSet<(int, int)>(cells); }

		// ---- lines and the bombs they leave ----

		[Fact]
		public void ALineOfThreeIsDestroyedScoredAndSpendsOneMove()
		{
			Play(Profile("BBPB"));
			int matched = 0;
			Action onMatch = () => matched++;
			MatchMediator.OnMatch += onMatch;
			try
			{
				var before = Snapshot();
				Drag(2, 0, 3, 0);
				Assert.Equal(Cells(new[] { (0, 0), (1, 0), (2, 0) }), Gone(before, (2, 0), (3, 0)));
				Assert.Equal(MatchScore.CHIP3_SCORE, Session.score);
				Assert.Equal(4, Session.MovesRemaining);
				Assert.Equal(1, matched);
			}
			finally { MatchMediator.OnMatch -= onMatch; }
		}

		[Fact]
		public void FourInARowLeavesALineBombAcrossItWhereTheSwappedChipWent()
		{
			Play(Profile("BBPB", "..B"));
			Drag(2, 0, 2, 1);
			var bomb = At(2, 0);
			Assert.IsType<VerticalBomb>(bomb.Destroyable);
			Assert.Equal(Blue, bomb.id);
			Assert.Equal("Blue_VerticalBomb", bomb.name);
			Assert.Equal(MatchScore.CHIP4_SCORE, Session.score);
		}

		[Fact]
		public void FiveInARowLeavesAWildBomb()
		{
			Play(Profile("BBPBB", "..B"));
			Drag(2, 0, 2, 1);
			Assert.IsType<WildBomb>(At(2, 0).Destroyable);
			Assert.Equal(-1, At(2, 0).id);
			Assert.Equal(MatchScore.CHIP5_SCORE, Session.score);
			Assert.Equal(1, Field.GetAllChips().Count(c => c.Destroyable is BaseBomb));
		}

		[Fact]
		public void AnLShapeLeavesASwirlBombAtTheCorner()
		{
			Play(Profile("BBPB", "..B", "..B"));
			Drag(3, 0, 2, 0);
			Assert.IsType<SimpleBomb>(At(2, 0).Destroyable);
			Assert.Equal(Blue, At(2, 0).id);
			Assert.Equal(1, Field.GetAllChips().Count(c => c.Destroyable is BaseBomb));
		}

		[Fact]
		public void ASwapThatMakesNoLineGoesBackAndCostsNoMove()
		{
			Play(Profile("BBPB"));
			var before = Snapshot();
			Chip left = At(4, 0), right = At(5, 0);
			bool traded = false;
			Drag(4, 0, 5, 0, eachFrame: () => traded |= At(4, 0) == right && At(5, 0) == left);
			Assert.True(traded, "the two chips should have traded places before going back");
			Assert.Equal(before, Snapshot());
			Assert.Equal(5, Session.MovesRemaining);
			Assert.Equal(0, Session.swapEvent);
			Assert.Equal(0, Session.score);
			Assert.All(Field.GetAllChips(), c => Assert.Equal(Vector3.zero, c.transform.localPosition));
		}

		[Fact]
		public void ChipsFallIntoTheGapAndGeneratorsRefillTheBoardWithNoHoleOrLineLeft()
		{
			var p = Profile("BBPB");
			for (int x = 0; x < 6; x++) p.SetGenerator(x, Row(5), true);
			Play(p);
			var above = new[] { At(0, 1), At(1, 1), At(2, 1) };
			Drag(2, 0, 3, 0);
			for (int x = 0; x < 6; x++)
				for (int y = 0; y < 6; y++)
				{
					var c = At(x, y);
					Assert.True(c != null, "no chip at " + x + "," + y);
					Assert.False(c.move);
					Assert.Equal(Vector3.zero, c.transform.localPosition);
				}
			Assert.Empty(Field.FindMatches());
			Assert.Equal(above, new[] { At(0, 0), At(1, 0), At(2, 0) });
		}

		// ---- what each bomb reaches ----

		/// <summary>A bomb from the profile's powerup layer at (x, y), in the colour the profile gives it.</summary>
		static LevelProfile WithBomb(LevelProfile p, int x, int y, Powerup bomb)
		{
			p.SetPowerup(x, Row(y), (int)bomb + 1);
			return p;
		}

		[Fact]
		public void ALineBombSetOffInALineClearsItsWholeRowAndNothingElse()
		{
			Play(WithBomb(Profile("BBPB"), 0, 0, Powerup.HorizontalBomb));
			Assert.IsType<HorizontalBomb>(At(0, 0).Destroyable);
			var before = Snapshot();
			Drag(2, 0, 3, 0);
			Assert.Equal(Cells(Enumerable.Range(0, 6).Select(x => (x, 0))), Gone(before, (2, 0), (3, 0)));
			// everything above fell one row
			foreach (var e in before.Where(e => e.Value.y > 0))
				Assert.Same(e.Key, At(e.Value.x, e.Value.y - 1));
		}

		[Fact]
		public void ASwirlBombClearsTheThreeByThreeSquareAroundIt()
		{
			// The swirl bomb (blue) sits at (2,3); swapped down into (2,2) it completes B B * and goes off there.
			Play(WithBomb(Profile("", "", "BBP", "..B"), 2, 3, Powerup.SimpleBomb));
			var before = Snapshot();
			Drag(2, 3, 2, 2);
			var square = from x in Enumerable.Range(1, 3) from y in Enumerable.Range(1, 3) select (x, y);
			Assert.Equal(Cells(square.Concat(new[] { (0, 2) })), Gone(before, (2, 3), (2, 2)));
		}

		[Fact]
		public void ACrossBombClearsItsRowAndItsColumn()
		{
			Play(WithBomb(Profile("", "", "BBP", "..B"), 2, 3, Powerup.CrossBomb));
			var before = Snapshot();
			Drag(2, 3, 2, 2);
			var cross = Enumerable.Range(0, 6).Select(x => (x, 2)).Concat(Enumerable.Range(0, 6).Select(y => (2, y)));
			Assert.Equal(Cells(cross), Gone(before, (2, 3), (2, 2)));
		}

		[Fact]
		public void AWildBombSwappedWithAChipDestroysEveryChipOfThatColourAndSpendsAMove()
		{
			// Blue chips scattered with no line; the wild bomb at (0,0) is swapped with the blue at (1,0).
			var p = WithBomb(Profile(".B", ".....B", "", ".B", "....B", "..B"), 0, 0, Powerup.WildBomb);
			Play(p);
			Assert.IsType<WildBomb>(At(0, 0).Destroyable);
			var blues = Snapshot().Where(e => e.Key.id == Blue).Select(e => e.Value).ToList();
			Assert.Equal(5, blues.Count);
			var before = Snapshot();
			// while its strikes wait, another blast takes one of the blues: the bomb goes on without it
			var bomb = At(0, 0);
			float since = 0;
			bool taken = false;
			Drag(0, 0, 1, 0, 3f, () =>
			{
				if (taken || bomb.parentSlot != null || (since += EngineLoop.FrameTime) < 0.21f) return;
				Field.GetAllChips().Last(c => c.id == Blue && !c.destroying).DestroyChip();
				taken = true;
			});
			Assert.True(taken);
			Assert.Equal(Cells(blues.Concat(new[] { (0, 0) })), Gone(before, (0, 0), (1, 0)));
			Assert.Equal(4, Session.MovesRemaining);
		}

		// ---- goals, the end of a level and stars ----

		static T Popup<T>() where T : Popup { return PopupMachine.GetActiveOfType<T>(); }

		[Fact]
		public void TheLastJellyCrushedWinsAndEachMoveLeftScoresABonus()
		{
			var p = Profile("BBPB");
			p.target = FieldTarget.Jelly;
			p.moveCount = 3;
			p.SetJelly(1, Row(0), 1);
			Play(p);
			Assert.Equal(1, Field.GetJellyCount());
			Drag(2, 0, 3, 0, 6f);
			Assert.Equal(0, Field.GetJellyCount());
			var win = Popup<WinPopup>();
			Assert.NotNull(win);
			Assert.Null(Popup<LosePopup>());
			Assert.Equal(MatchScore.CHIP3_SCORE + MatchScore.GREASE_SCORE + 2 * MatchScore.MOVES_REMAINING_SCORE, win.ScoreAmount);
			Assert.Equal(0, Session.MovesRemaining);
			Assert.True(Session.IsGameOver);
		}

		[Fact]
		public void TheLastMoveWithTheJellyGoalUnmetReportsOutOfMoves()
		{
			var p = Profile("BBPB");
			p.target = FieldTarget.Jelly;
			p.moveCount = 1;
			p.SetJelly(5, Row(5), 1);
			Play(p);
			Drag(2, 0, 3, 0);
			Assert.Equal(0, Session.MovesRemaining);
			Assert.NotNull(Popup<LosePopup>());
			Assert.Null(Popup<WinPopup>());
			Assert.True(Session.IsGameOver);
			// the board takes no more swaps: the chips do not even trade places
			Chip left = At(4, 0), right = At(5, 0);
			bool traded = false;
			Drag(4, 0, 5, 0, eachFrame: () => traded |= At(4, 0) == right);
			Assert.False(traded);
			Assert.Same(left, At(4, 0));
		}

		[Fact]
		public void AScoreGoalWinsWhenTheMovesRunOutWithStarsFromEachThresholdReached()
		{
			// One move scoring exactly 70: the first two thresholds are reached (the second exactly), the third is not.
			var p = Profile("BBPB");
			p.moveCount = 1;
			p.firstStarScore = 50;
			p.secondStarScore = MatchScore.CHIP3_SCORE;
			p.thirdStarScore = MatchScore.CHIP3_SCORE + 1;
			Play(p);
			Drag(2, 0, 3, 0, 5f);
			var win = Popup<WinPopup>();
			Assert.NotNull(win);
			Assert.Null(Popup<LosePopup>());
			Assert.Equal(MatchScore.CHIP3_SCORE, win.ScoreAmount);
			Assert.Equal(2, win.StarAmount);
		}

		/// <summary>
		/// Level 5, which IllustratedCSV lists, is hard in its shipped data. On the game screen each star type's badge
		/// shows its card and a tap opens the cards; won, the level opens its cards with their stars before the win panel.
		/// </summary>
		[Fact]
		public void AHardLevelShowsItsCardBadgesAndWonOpensItsCards()
		{
			var hard = LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<GameObject>("Level4").GetComponent<LevelPrefab>();
			var shipped = hard.profile;
			List<int> scores = new List<int>(LANTAVAN.Server.GameStateAssistant.Scores), stars = new List<int>(LANTAVAN.Server.GameStateAssistant.Stars);
			// the tutorial sets before level 5, passed with its win, pay their rewards through the store's contract
			InProcess.StoreContract();
			// its board here: one move that wins
			var p = Profile("BBPB");
			p.moveCount = 1;
			p.firstStarScore = 50;
			p.isHardLevel = shipped.isHardLevel;
			hard.profile = p;
			try
			{
				Assert.True(MatchMediator.LoadLevel(4));
				var badges = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Ui_Game").transform.Find("Illustrated").gameObject);
				EngineLoop.Run(0.5f);
				var names = new[] { "First", "Second", "Third" };
				for (int i = 0; i < 3; i++)
				{
					var badge = badges.transform.Find(names[i]).gameObject;
					Assert.True(badge.activeSelf);
					Assert.Equal("illustrated_icon_5_" + (i + 1), badge.GetComponent<IlllustratedBar>().disPlay.sprite.name);
				}
				Tap(badges.transform.Find("Second").gameObject, 1f);
				Assert.False(Popup<IlllustratedPopup>().ShowWin);
				Tap(UnityEngine.Object.FindObjectOfType<IlllustratedControl>().transform.Find("Close").gameObject, 1f);
				Assert.Null(Popup<IlllustratedPopup>());

				Drag(2, 0, 3, 0, 5f);
				// the spatula, unlocked from level 4 on, is shown first unless this player has seen it
				var unlocked = UnityEngine.Object.FindObjectOfType<BoosterUnlockedControl>();
				if (unlocked != null) Tap(unlocked.transform.Find("Panel/Ok").gameObject, 1f);
				Assert.True(Popup<IlllustratedPopup>().ShowWin);
				Assert.Null(Popup<WinPopup>());
				var cards = UnityEngine.Object.FindObjectOfType<IlllustratedControl>().transform;
				for (int i = 0; i < 3; i++)
				{
					var card = cards.Find("Cards/Card" + i);
					Assert.True(card.gameObject.activeSelf);
					Assert.Equal(LANTAVAN.Localization.LocalizationMediator.Localize("illustrated50" + (i + 1)), card.Find("Name").GetComponent<UnityEngine.UI.Text>().text);
					Assert.Equal(i + 1, Enumerable.Range(0, 3).Count(n => card.Find("Stars/Star" + n).gameObject.activeSelf));
					// the score did not reach its threshold: no stamp
					Assert.False(card.Find("Stamp").gameObject.activeSelf);
				}
				Tap(cards.Find("Close").gameObject, 1f);
				Assert.NotNull(Popup<WinPopup>());
			}
			finally
			{
				hard.profile = shipped;
				// the shared player's progress as it was
				LANTAVAN.Server.GameStateAssistant.Scores = scores;
				LANTAVAN.Server.GameStateAssistant.Stars.Clear();
				LANTAVAN.Server.GameStateAssistant.Stars.AddRange(stars);
			}
		}

		// ---- boosters ----

		static int Stock(LANTAVAN.Server.BoosterType type) { return LANTAVAN.Server.GameStateAssistant.GetBoosterCount(type); }

		/// <summary>A press and release on an object, as the host's tap sends them; then the frames run.</summary>
		static void Tap(GameObject go, float settle = 0.5f)
		{
			var p = EngineLoop.ScreenPointOf(go);
			Input.QueuePointer(p, true, go);
			Input.QueuePointer(p, false, go);
			EngineLoop.Run(settle);
		}

		/// <summary>The cells of the chips in before that are no longer on the board.</summary>
		static HashSet<(int, int)> Gone(Dictionary<Chip, (int x, int y)> before)
		{
			var now = new HashSet<Chip>(Field.GetAllChips());
			return Cells(before.Where(e => !now.Contains(e.Key)).Select(e => e.Value));
		}

		static (int x, int y) CellOf(Chip c) { return (c.parentSlot.slot.x, c.parentSlot.slot.y); }

		[Fact]
		public void EachBoardBoosterTappedOnTheGameScreenDoesItsEffectAndSpendsOneFromStock()
		{
			// the booster buttons of the game screen, wired as its prefab wires them
			var ui = Resources.Load<GameObject>("Ui_Game");
			var boosters = UnityEngine.Object.Instantiate(ui.transform.Find("Boosters").gameObject);
			Action<string, LANTAVAN.Server.BoosterType> use = (button, type) =>
			{
				LANTAVAN.Server.GameStateAssistant.UpdateVirtualGoods(type, 1);
				int stock = Stock(type);
				Tap(boosters.transform.Find(button).gameObject);
				Assert.Equal(stock - 1, Stock(type));
			};

			// spatula: the chip pressed next is slapped off the board, the jelly under it crushed, and it scores
			var p = Profile("BBPB");
			p.SetJelly(5, Row(5), 1);
			Play(p);
			var chip = At(5, 5);
			use("Spatula", LANTAVAN.Server.BoosterType.Spatula);
			Tap(SlotObject(5, 5), 2f);
			Assert.Null(At(5, 5));
			Assert.DoesNotContain(chip, Field.GetAllChips());
			Assert.Equal(0, Field.GetJellyCount());
			Assert.True(Session.score >= MatchScore.CHIP3_SCORE, Dump());
			Assert.Equal(5, Session.MovesRemaining);

			// airdrop: three swirl bombs dropped on plain chips, then set off together, each clearing its square
			Play(Profile("BBPB"));
			var before = Snapshot();
			var dropped = new HashSet<(int x, int y)>();
			use("Airdrop", LANTAVAN.Server.BoosterType.Airdrop);
			for (int i = 0; i < 10 / EngineLoop.FrameTime; i++)
			{
				EngineLoop.Step();
				foreach (var c in Field.GetAllChips().Where(c => c.Destroyable is SimpleBomb)) dropped.Add(CellOf(c));
			}
			Assert.Equal(3, dropped.Count);
			Assert.DoesNotContain(Field.GetAllChips(), c => c.Destroyable is BaseBomb);
			var squares = from d in dropped from x in Enumerable.Range(d.x - 1, 3) from y in Enumerable.Range(d.y - 1, 3)
						  where x >= 0 && x < 6 && y >= 0 && y < 6 select (x, y);
			Assert.Subset(Gone(before), Cells(squares));
			Assert.True(Session.CanIWait(), Dump());

			// swap: the next swap stands though it makes no line, and gives its move back; the one after goes back
			Play(Profile("BBPB"));
			use("Switch", LANTAVAN.Server.BoosterType.Swap);
			Chip left = At(4, 0), right = At(5, 0);
			Drag(4, 0, 5, 0);
			Assert.Same(right, At(4, 0));
			Assert.Same(left, At(5, 0));
			Assert.Equal(5, Session.MovesRemaining);
			left = At(0, 1);
			Drag(0, 1, 1, 1);
			Assert.Same(left, At(0, 1));

			// blowtorch: a chip swiped across becomes a rocket along the swipe, in its colour; nothing is swapped
			Play(Profile("BBPB"));
			use("Blowtorch", LANTAVAN.Server.BoosterType.Blowtorch);
			chip = At(1, 2);
			var next = At(2, 2);
			Drag(1, 2, 2, 2, 4f);
			Assert.IsType<HorizontalBomb>(At(1, 2).Destroyable);
			Assert.Equal(chip.id, At(1, 2).id);
			Assert.Same(next, At(2, 2));
			Assert.Equal(5, Session.MovesRemaining);

			// cross: the chip pressed next becomes a bomb (its button keeps no stock, so it has none to spend)
			Play(Profile("BBPB"));
			Booster<BoosterFinger>.Instance.Apply();
			EngineLoop.Run(0.5f);
			Tap(SlotObject(3, 3), 1f);
			Assert.IsAssignableFrom<BaseBomb>(At(3, 3).Destroyable);
			Assert.Equal(5, Session.MovesRemaining);
		}

		[Fact]
		public void ThePreLevelBoostersChosenPutTheirBombsOnTheBoardAtTheStartAndSpendOneEach()
		{
			var types = new[] { LANTAVAN.Server.BoosterType.Firework, LANTAVAN.Server.BoosterType.Matchbox, LANTAVAN.Server.BoosterType.Pot, LANTAVAN.Server.BoosterType.Multi };
			PassiveFirework.Active = PassiveMatchbox.Active = PassiveWild.Active = PassiveBombs.Active = true;
			try
			{
				foreach (var t in types) LANTAVAN.Server.GameStateAssistant.UpdateVirtualGoods(t, 1);
				var stock = types.Select(Stock).ToArray();
				Play(Profile("BBPB"));
				var bombs = Field.GetAllChips().Where(c => c.Destroyable is BaseBomb).Select(c => c.Destroyable.GetType().Name).OrderBy(n => n);
				Assert.Equal(new[] { "CoconutBomb", "HorizontalBomb", "SimpleBomb", "StrikeBomb", "VerticalBomb", "WildBomb" }, bombs);
				Assert.Equal(stock.Select(n => n - 1), types.Select(Stock));

				// chosen with none in stock: nothing is placed and the stock stays at zero
				foreach (var t in types) LANTAVAN.Server.GameStateAssistant.UpdateVirtualGoods(t, -Stock(t));
				Play(Profile("BBPB"));
				Assert.DoesNotContain(Field.GetAllChips(), c => c.Destroyable is BaseBomb);
				Assert.All(types, t => Assert.Equal(0, Stock(t)));
			}
			finally { PassiveFirework.Active = PassiveMatchbox.Active = PassiveWild.Active = PassiveBombs.Active = false; }
		}
	}
}
