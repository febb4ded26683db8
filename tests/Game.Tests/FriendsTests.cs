using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BraleTix.Net;
using LANTAVAN.Server;
using LANTAVAN.Server.Core.LocalData;
using SocialModule;
using Xunit;

namespace Game.Tests
{
	/// <summary>Friends and messages: two players in the host sharing one store and one socket server.</summary>
	public class FriendsTests
	{
		const string Requests = "UI/Canvas/Popup/UI_FriendRequests/Panel/";
		const string Inbox = "UI/Canvas/Popup/Ui_Messages/Panel/";
		const string LivesAmount = "CurrencyBar/Bar/Lives/Life/Amount  Text ";

		/// <summary>
		/// Two players, A and B, share the store and the socket server, so the channel makes them
		/// friends. B asks A for a life (then starts a level, which takes one of B's lives); A's inbox shows the request, and
		/// claiming it deletes it and sends B a life back; B's inbox shows that life, and claiming it gives B the life back.
		/// </summary>
		[Fact]
		public void AFriendAskedForALifeSendsOneBackAndClaimingItRaisesTheLives()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				string dirB = run.DataDir + "-b";
				try
				{
					string idA, idB;
					using (var a = new LiveHost(run))
						idA = a.SignUp();
					using (var b = new LiveHost(run, dirB))
					{
						idB = b.SignUp();
						b.Send("tap UI/Canvas/Overlay/CurrencyBar/Bar/Lives");
						b.Until("UI_GetLife(Clone)/Panel/AskFriends  Button");
						b.Send("wait 1", "tap UI/Canvas/Popup/UI_GetLife/Panel/AskFriends");
						var popup = b.Until("/Name  Text \"" + idA + "\"");
						Assert.Contains("UI_FriendRequests(Clone)/Panel/Title  Text \"求爱心\"", popup);
						b.Send("tap " + Slide(popup, idA), "wait 1", "tap " + Requests + "Send");
						b.Until("Ui_Generic(Clone)/Panel/Title  Text \"Success\"");
						// a level started takes a life; the back button skips its tutorial, which saves the player
						b.Send("tap UI/Canvas/Popup/Ui_Generic/Panel/Close", "tap UI/Canvas/Popup/UI_FriendRequests/Panel/Close",
							"tap UI/Canvas/Popup/UI_GetLife/Panel/Close", "wait 3", "tap UI/Canvas/Panel/Ui_Landing/Map/Content/Panel0/Postcard/Grid/Level");
						b.Until("Ui_StartLevel(Clone)/Panel/Play  Button");
						b.Send("wait 2", "tap UI/Canvas/Popup/Ui_StartLevel/Panel/Play");
						b.Until(x => x.Contains("state: GameState") && x.Contains(LivesAmount + "\"4\""), "the level, a life down");
						for (int i = 0; i < 15 && b.All.IndexOf("UserAssistant - Save()", b.All.IndexOf("Level:Start")) < 0; i++) { b.Ask("key Escape"); b.Ask("wait 2"); }
						Assert.True(b.All.IndexOf("UserAssistant - Save()", b.All.IndexOf("Level:Start")) >= 0, "the player should be saved a life down:\n" + b.All);
					}
					using (var a = new LiveHost(run))
					{
						a.LogIn();
						a.Send("tap UI/Canvas/Panel/Ui_Landing/NavBar/Messages");
						var inbox = a.Until("Ui_Messages(Clone)/Panel/Claim  Button");
						Assert.Contains("MessagesSlide(Clone)/Body  Text \"" + idB + "向你请求一颗爱心。\"", inbox);
						a.Send("wait 1", "tap " + Inbox + "Claim");
						a.Until(x => a.All.Contains("Message type Life sent to 1 people: succeeded"), "the life sent back");
						Assert.DoesNotContain("MessagesSlide", a.Ask("show"));
					}
					using (var b = new LiveHost(run, dirB))
					{
						var map = b.LogIn();
						Assert.Contains(LivesAmount + "\"4\"", map);
						b.Send("tap UI/Canvas/Panel/Ui_Landing/NavBar/Messages");
						var inbox = b.Until("Ui_Messages(Clone)/Panel/Claim  Button");
						Assert.Contains("MessagesSlide(Clone)/Body  Text \"" + idA + "送给你一颗爱心。\"", inbox);
						b.Send("wait 1", "tap " + Inbox + "Claim");
						var after = b.Until(x => x.Contains(LivesAmount + "\"5\""), "the life claimed", 10);
						Assert.DoesNotContain("MessagesSlide", after);
					}
				}
				finally
				{
					try { Directory.Delete(dirB, true); } catch (IOException) { }
					File.Delete(Path.GetFullPath(run.ParseFile) + ".fenrenix");
				}
			}
		}

		/// <summary>The path of the friend request slide that shows this name.</summary>
		static string Slide(string screen, string name)
		{
			var m = System.Text.RegularExpressions.Regex.Match(screen, "(UI/Canvas/Popup/UI_FriendRequests\\(Clone\\)/\\S*)/Name  Text \"" + name + "\"");
			Assert.True(m.Success, "no slide shows " + name + ":\n" + screen);
			return m.Groups[1].Value.Replace("(Clone)/", "/").Replace("UI_FriendRequests(Clone)", "UI_FriendRequests");
		}
	}

	/// <summary>
	/// The rules the social features rest on, in-process and offline: the bot network's friends with game data from a server this
	/// test answers for; the order of scores, the daily gate on messages, each message type's shell.
	/// </summary>
	[Collection("Engine")]
	public class FriendRulesTests
	{
		readonly Server server = new Server();

		public FriendRulesTests()
		{
			// a player as the boot makes one offline (as MatchTests does, if it has not run first), in an empty scene
			InProcess.FreshScene();
			bool fresh = UserAssistant.User == null;
			if (fresh) InProcess.OfflineData(Path.Combine(Path.GetTempPath(), "chef-friendrules"));
			InProcess.Reachability();
			if (fresh) UserAssistant.Login(null);
			// the boot's first steps: the store's contract and the sounds
			InProcess.StoreContract();
			AudioController.Instance.Init();
			SocialMediator.Init(null);
			SocialMediator.PrimaryServer = server;
		}

		/// <summary>A social server that answers at once: each friend's data as the test sets it, sends that succeed or fail.</summary>
		sealed class Server : ISocialServer
		{
			public Dictionary<string, SocialData> Data = new Dictionary<string, SocialData>();
			public bool Up = true;
			public readonly List<string> Sent = new List<string>();

			public void RetrieveFriendData(List<string> ids, Action<Result, List<SocialData>> callback)
			{
				callback(new Result(), ids.ConvertAll(id => Data.TryGetValue(id, out var d) ? d : new SocialData()));
			}

			public void RetrieveMessages(Action<Result, List<Message>> callback) { callback(new Result(), new List<Message>()); }

			public void SendMessage(List<string> recipients, Message message, Action<Result> callback)
			{
				if (Up) Sent.AddRange(recipients.Select(r => r + ":" + message.type));
				callback(Up ? new Result() : new Result("server down"));
			}
		}

		static List<SocialPlayer> Friends()
		{
			List<SocialPlayer> friends = null;
			FriendMediator.RetrieveFriends((result, f) => friends = f);
			Assert.True(friends != null && friends.Count > 10, "the bot network should have friends");
			return friends;
		}

		static SocialData Scored(int score, int value = 0, bool built = true)
		{
			return new SocialData { Scores = new List<int> { score }, Restaurant = new GameState.Restaurant(2, value, built ? new List<string> { "1" } : new List<string>(), new List<int>(), new List<int>()) };
		}

		/// <summary>Five friends' scores on level 0: 100, 400, none (an unbuilt restaurant of the top value), 250, 500.</summary>
		List<SocialPlayer> ScoredFriends()
		{
			var f = Friends();
			server.Data[f[0].User.Id] = Scored(100, 50);
			server.Data[f[1].User.Id] = Scored(400, 90);
			server.Data[f[2].User.Id] = Scored(0, 999, built: false);
			server.Data[f[3].User.Id] = Scored(250, 10);
			server.Data[f[4].User.Id] = Scored(500, 70);
			return f;
		}

		[Fact]
		public void ScoresRankFriendsAndThePlayerFromTheHighestAndRestaurantsByValue()
		{
			var f = ScoredFriends();
			string Id(int i) => f[i].User.Id;
			var scores = GameStateAssistant.Scores;
			GameStateAssistant.Scores = new List<int> { 300 };
			try
			{
				List<FriendMediator.OrderedPlayer> ranked = null;
				FriendMediator.RetrieveHighscoresForLevel(0, (result, r) => ranked = r);
				Assert.Equal(new[] { Id(4), Id(1), SocialMediator.PrimaryNetwork.UserId, Id(3), Id(0) }, ranked.Select(p => p.person.User.Id));
				Assert.Equal(new[] { 1, 2, 3, 4, 5 }, ranked.Select(p => p.position));

				List<SocialPlayer> ordered = null;
				FriendMediator.RetreieveFriendsOrderedByScore(0, (result, o) => ordered = o);
				Assert.Equal(new[] { Id(4), Id(1), Id(3), Id(0) }, ordered.Take(4).Select(p => p.User.Id));
				Assert.Equal(f.Count, ordered.Count);

				var target = default(LevelTarget);
				FriendMediator.GetScoreTarget(0, (result, t) => target = t);
				Assert.Equal(400, target.score);
				Assert.Equal(Id(1), target.person);

				List<SocialPlayer> restaurants = null;
				FriendMediator.RetrieveTopRestaurants((result, r) => restaurants = r);
				Assert.Equal(new[] { Id(1), Id(4), Id(0), Id(3) }, restaurants.Select(p => p.User.Id));
			}
			finally { GameStateAssistant.Scores = scores; }
		}

		/// <summary>
		/// The start popup's social panel lists the scored friends and the player by score, numbered; the level
		/// leaderboard after a win lists them too, the player first last, then climbing to its place.
		/// </summary>
		[Fact]
		public void TheSocialPanelAndTheLevelLeaderboardListFriendsByScoreWithThePlayer()
		{
			var f = ScoredFriends();
			string Name(int i) => f[i].User.Name.Split(' ')[0];
			var scores = GameStateAssistant.Scores;
			GameStateAssistant.Scores = new List<int> { 300 };
			try
			{
				var social = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<UnityEngine.GameObject>("UiParts/SocialPanel")).GetComponent<SocialPanel>();
				social.Setup(0);
				UnityEngine.Internal.EngineLoop.Run(1f);
				var rows = social.contentParent.GetComponentsInChildren<FriendPanel>();
				Assert.Equal(new[] { Name(4), Name(1), "我", Name(3), Name(0) }, rows.Select(r => r.nameTxt.text));
				Assert.Equal(new[] { "500", "400", "300", "250", "100" }, rows.Select(r => r.scoreTxt.text));
				Assert.Equal(new[] { "1.", "2.", "3.", "4.", "5." }, rows.Select(r => r.positionTxt.text));
				UnityEngine.Object.Destroy(social.gameObject);

				UserInterface.System.PopupMachine.Spawn(new LevelLeaderboardPopup(0));
				UnityEngine.Internal.EngineLoop.Run(10f);
				var board = UnityEngine.Object.FindObjectOfType<LevelLeaderboardControl>();
				var people = board.contentParent.GetComponentsInChildren<PersonPanel>();
				Assert.Equal(new[] { Name(4), Name(1), Name(3), Name(0), "我" }, people.Select(p => p.nameText.text));
				Assert.Equal(new[] { "500", "400", "250", "100", "300" }, people.Select(p => p.scoreText.text));
				// climbed past 100 and 250 to third place (a medal), each of them one place down
				Assert.True(people[4].medals[2].activeSelf);
				Assert.Equal("4.", people[2].placeText.text);
				Assert.Equal("5.", people[3].placeText.text);
				board.Close();
				UnityEngine.Internal.EngineLoop.Run(2f);
			}
			finally { GameStateAssistant.Scores = scores; }
		}

		/// <summary>
		/// The level leaderboard when the player's start slot is just past the last ranked friend: one friend above the
		/// player and exactly as many below as the random offset, so the player still gets a panel and may scroll after the climb.
		/// </summary>
		[Fact]
		public void TheLevelLeaderboardShowsThePlayerWhenItStartsJustPastTheLastRankedFriend()
		{
			const int seed = 26;
			UnityEngine.Random.seed = seed;
			int offset = UnityEngine.Random.Range(LevelLeaderboardControl.minLevelAboveTarget, LevelLeaderboardControl.maxLevelAboveTarget);
			var f = Friends();
			while (f.Count <= offset) f.Add(new SocialPlayer(new SocialUser("extra" + f.Count, "Extra " + f.Count, SocialMediator.PrimaryNetwork.NetworkName)));
			server.Data[f[0].User.Id] = Scored(500);
			for (int i = 1; i <= offset; i++) server.Data[f[i].User.Id] = Scored(100);
			var scores = GameStateAssistant.Scores;
			GameStateAssistant.Scores = new List<int> { 300 };
			try
			{
				UnityEngine.Random.seed = seed;
				UserInterface.System.PopupMachine.Spawn(new LevelLeaderboardPopup(0));
				UnityEngine.Internal.EngineLoop.Run(40f);
				var board = UnityEngine.Object.FindObjectOfType<LevelLeaderboardControl>();
				var people = board.contentParent.GetComponentsInChildren<PersonPanel>();
				Assert.Contains("我", people.Select(p => p.nameText.text));
				Assert.Equal(offset + 2, people.Length);
				Assert.True(board.scroller.vertical);
				board.Close();
				UnityEngine.Internal.EngineLoop.Run(2f);
			}
			finally { GameStateAssistant.Scores = scores; }
		}

		[Fact]
		public void AMessageTypeGoesToEachFriendOnceIn24HoursOnlyOnceTheServerHasIt()
		{
			MessageTimeGating.ClearMessageGating();
			var clock = NetManager.Instance;
			var now = clock.ServerTimeUTC;
			try
			{
				var answer = new Result("not answered");
				MessageMediator.SendGroupMessage(new[] { "a", "b" }, new LifeMessageShell(), r => answer = r);
				Assert.True(answer.Succeeded);
				Assert.Equal(new[] { "a:Life", "b:Life" }, server.Sent);
				Assert.False(MessageTimeGating.CanSendMessage("a", "Life"));
				Assert.False(MessageTimeGating.CanSendMessage("b", "Life"));
				Assert.True(MessageTimeGating.CanSendMessage("a", "Moves"));
				Assert.True(MessageTimeGating.CanSendMessage("c", "Life"));

				server.Up = false;
				MessageMediator.SendMessage("c", new LifeRequestMessageShell(), r => answer = r);
				Assert.False(answer.Succeeded);
				Assert.True(MessageTimeGating.CanSendMessage("c", "LifeRequest"));

				SetClock(now.AddHours(23));
				Assert.False(MessageTimeGating.CanSendMessage("a", "Life"));
				SetClock(now.AddHours(25));
				Assert.True(MessageTimeGating.CanSendMessage("a", "Life"));
			}
			finally
			{
				SetClock(now);
				MessageTimeGating.ClearMessageGating();
			}
		}

		/// <summary>Sets the game's server clock, which a thread moves on each second.</summary>
		static void SetClock(DateTime time)
		{
			do NetManager.Instance.ServerTimeUTC = time;
			while (Math.Abs((NetManager.Instance.ServerTimeUTC - time).TotalSeconds) > 2);
		}

		[Fact]
		public void TheDailyPopupIsNoneOnTheFirstRunThenEachDueTrackerOnceADay()
		{
			var trackers = (IEnumerable<DailyPopupTracker>)typeof(DailyPopupVendor)
				.GetProperty("DailyPopups", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
			foreach (var tracker in trackers) tracker.lastReveal = default(DateTime);
			UnityEngine.PlayerPrefs.SetInt("showDailyBefore", 0);
			var now = NetManager.Instance.ServerTimeUTC;
			try
			{
				Assert.Null(DailyPopupVendor.GetDailyPopup());
				// offline there is no invite (it needs a login): the two others, each once, in either order, then none that day
				var shown = new[] { DailyPopupVendor.GetDailyPopup(), DailyPopupVendor.GetDailyPopup() }.Select(p => p.GetType().Name).OrderBy(n => n);
				Assert.Equal(new[] { "SendLifePopup", "SendMovesPopup" }, shown);
				Assert.Null(DailyPopupVendor.GetDailyPopup());
				SetClock(now.AddHours(23));
				Assert.Null(DailyPopupVendor.GetDailyPopup());
				SetClock(now.AddHours(25));
				Assert.NotNull(DailyPopupVendor.GetDailyPopup());
			}
			finally { SetClock(now); }
		}

		[Fact]
		public void EachMessageTypeHasItsShellItsGrantAndItsReply()
		{
			var friend = Friends()[0].User;
			Func<string, MessageShell> shell = type => MessageTools.Encapsuate(new Message(type) { senderId = friend.Id });
			var tracker = LifeTracker.Instance;
			int lives = tracker.Life;
			try
			{
				var life = shell("Life");
				Assert.IsType<LifeMessageShell>(life);
				Assert.Contains(friend.Name, life.GetReceptionBody());
				Assert.Null(life.MessageToSend());
				tracker.Life = 2;
				life.Apply();
				Assert.Equal(3, tracker.Life);
				tracker.Life = LifeTracker.MaxLives;
				life.Apply();
				Assert.Equal(LifeTracker.MaxLives, tracker.Life);

				var request = shell("LifeRequest");
				Assert.IsType<LifeRequestMessageShell>(request);
				Assert.Contains(friend.Name, request.GetReceptionBody());
				tracker.Life = 2;
				request.Apply();
				Assert.Equal(2, tracker.Life);
				Assert.IsType<LifeMessageShell>(request.MessageToSend());

				MatchMediator.MoreMovesFromMSG = false;
				var moves = shell("Moves");
				Assert.IsType<MovesMessageShell>(moves);
				moves.Apply();
				Assert.True(MatchMediator.MoreMovesFromMSG);

				Assert.IsType<SupportMessageShell>(shell("Support"));
				Assert.IsType<SystemMessageShell>(shell("System"));
				Assert.IsType<CDKeyMessageShell>(shell("CDKey"));
				var unknown = shell("Postcard");
				Assert.Equal("Postcard", unknown.GetReceptionTitle());
				Assert.Null(unknown.MessageToSend());
			}
			finally
			{
				tracker.Life = lives;
				MatchMediator.MoreMovesFromMSG = false;
			}
		}

		/// <summary>A support message: claiming it applies the product it names, from the game's shipped product lists.</summary>
		[Fact]
		public void ClaimingASupportMessageAppliesItsProduct()
		{
			Purchasing.ProductList.Init(ProductAssistant.ConsumableProductInfo.info, ProductAssistant.DurableProductInfo.info,
				ProductAssistant.CompositeProductInfo.info, ProductAssistant.RestaurantProductInfo.info);
			var tracker = LifeTracker.Instance;
			int lives = tracker.Life;
			try
			{
				var support = MessageTools.Encapsuate(new Message("Support") { payload = "hb.lives.refill" });
				Assert.Contains(Purchasing.ProductList.GetProduct("hb.lives.refill").GetDisplayName(), support.GetReceptionBody());
				tracker.Life = 2;
				support.Apply();
				Assert.True(tracker.Life > 2, "the refill should have given lives");

				var unknown = MessageTools.Encapsuate(new Message("Support") { payload = "no.such.product" });
				Assert.Contains("no.such.product", unknown.GetReceptionBody());
				tracker.Life = 2;
				unknown.Apply();
				Assert.Equal(2, tracker.Life);
			}
			finally { tracker.Life = lives; }
		}
	}
}
