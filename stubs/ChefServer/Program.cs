// Stand-in for the game's socket server (BraleTix.Net protocol): a console program on 127.0.0.1 that answers the game's requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ChefServer
{
	/// <summary>One connected game client.</summary>
	class Session
	{
		public TcpClient Client;
		public long UserID;

		public void Send(byte type, object message)
		{
			string json = message == null ? "{}" : JsonConvert.SerializeObject(message);
			Console.WriteLine($"-> {UserID} {type} {json}");
			byte[] frame = Wire.Build(type, json);
			try
			{
				lock (this) Client.GetStream().Write(frame, 0, frame.Length);
			}
			catch (Exception e)
			{
				Console.WriteLine($"   send to {UserID} failed: {e.Message}");
			}
		}
	}

	static class Program
	{
		static readonly object Gate = new object();
		static Players _players;
		static readonly List<Session> Sessions = new List<Session>();

		/// <summary>Gifts of each day of the week, Monday first: {item id, count} as in the game's Constants.ItemName.</summary>
		static readonly int[][][] DayGifts =
		{
			new[] { new[] { 20001, 100 } },
			new[] { new[] { 30001, 1 } },
			new[] { new[] { 20001, 200 } },
			new[] { new[] { 40001, 1 } },
			new[] { new[] { 20001, 300 } },
			new[] { new[] { 33001, 1 }, new[] { 20001, 100 } },
			new[] { new[] { 10001, 10 } },
		};

		/// <summary>Promo codes and the diamonds each gives, once per player.</summary>
		static readonly Dictionary<string, int> CodeDiamonds = new Dictionary<string, int>
		{
			["CHEF2017"] = 50,
			["WELCOME"] = 20,
			["KITCHEN"] = 30,
		};

		/// <summary>Diamond rewards of the achievements (Assets/Resources/AchievementsCSV.csv, "diamond*n").</summary>
		static readonly Dictionary<int, int> AchievementDiamonds = new Dictionary<int, int> { [2] = 5, [8] = 5 };

		/// <summary>The game's mall id for "pay this many diamonds" (Constants.MallDiamondId): Num is the price.</summary>
		const int MallDiamondId = 90001;

		/// <summary>Diamond price of one unit of each other mall id (the game's booster and refill products).</summary>
		static readonly Dictionary<int, int> MallPrices = new Dictionary<int, int>
		{
			[30001] = 19, [30002] = 49, [30003] = 88,
			[31001] = 39, [31002] = 66, [31003] = 88,
			[32001] = 19, [32002] = 49, [32003] = 88,
			[33001] = 9, [33002] = 24, [33003] = 44,
			[40001] = 19, [40002] = 49, [40003] = 88,
			[41001] = 20,
			[42001] = 29, [42002] = 73, [42003] = 128,
			[43001] = 15,
			[50001] = 20,
		};

		static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 3000;
			string dataPath = Environment.GetEnvironmentVariable("CHEF_SERVER_DATA");
			if (string.IsNullOrEmpty(dataPath))
				dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".chef_server", "players.json");
			_players = new Players(dataPath);

			var listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine($"ChefServer listening on 127.0.0.1:{port}, {_players.Count} players in {dataPath}");
			Console.WriteLine("Commands: diamond <userId> <n> | message <userId> | kick <userId> | announce <title> <content> | announces | maintenance | online | quit");
			new Thread(() => Accept(listener)) { IsBackground = true }.Start();

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim() == "quit") return 0;
				lock (Gate)
				{
					try { Command(line.Trim()); }
					catch (Exception e) { Console.WriteLine("error: " + e.Message); }
				}
			}
			// No console: keep serving until killed.
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}

		static void Accept(TcpListener listener)
		{
			while (true)
			{
				var session = new Session { Client = listener.AcceptTcpClient() };
				session.Client.NoDelay = true;
				lock (Gate) Sessions.Add(session);
				Console.WriteLine("client connected");
				new Thread(() => Serve(session)) { IsBackground = true }.Start();
			}
		}

		static void Serve(Session session)
		{
			try
			{
				var stream = session.Client.GetStream();
				while (Wire.Read(stream, out byte tag, out string json))
				{
					Console.WriteLine($"<- {session.UserID} {tag} {json}");
					lock (Gate)
					{
						try { Handle(session, tag, JObject.Parse(json)); }
						catch (Exception e)
						{
							Console.WriteLine("   bad request: " + e.Message);
							session.Send(Wire.Res_Fail, new { FailCode = Wire.FailBadRequest });
						}
					}
				}
			}
			catch (Exception e) { Console.WriteLine("connection error: " + e.Message); }
			lock (Gate) Sessions.Remove(session);
			session.Client.Close();
			Console.WriteLine($"client {session.UserID} disconnected");
		}

		static Session Online(long userId) => Sessions.FirstOrDefault(s => s.UserID == userId && userId != 0);

		static DateTime Today => DateTime.UtcNow.AddHours(8).Date;   // the game's server day (NetManager.ServerTimeNow)
		static int WeekDay(DateTime day) => ((int)day.DayOfWeek + 6) % 7;   // 0 = Monday
		static string Key(DateTime day) => day.ToString("yyyy-MM-dd");
		static double Seconds => (DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds;

		static void Fail(Session s, int code) => s.Send(Wire.Res_Fail, new { FailCode = code });

		static void Handle(Session s, byte tag, JObject req)
		{
			long userId = (long?)req["UserID"] ?? 0;
			if (tag == Wire.LoginReq)
			{
				Login(s, userId, (string)req["Ticket"]);
				return;
			}
			Player p = s.UserID != 0 && userId == s.UserID ? _players.Find(userId) : null;
			if (p == null)
			{
				Fail(s, Wire.FailNotLoggedIn);
				return;
			}
			switch (tag)
			{
				case Wire.LoginOutReq:
					p.Coins = (int?)req["Coin"] ?? p.Coins;
					_players.Save();
					s.Send(Wire.Res_Ping, null);
					s.UserID = 0;
					break;
				case Wire.SaveReq:
					_players.Save();
					s.Send(Wire.Res_Ping, null);
					break;
				case Wire.ServerTimeReq:
					s.Send(Wire.Res_ServerTime, new { StartDate = Seconds });
					break;
				case Wire.SignReq:
					Sign(s, p, (int?)req["Offset"] ?? 0);
					break;
				case Wire.SignDataReq:
					s.Send(Wire.Res_SignData, SignData(p));
					break;
				case Wire.CDKGiftReq:
					Code(s, p, ((string)req["CDK"] ?? "").Trim().ToUpperInvariant());
					break;
				case Wire.InfoRelatedReq:
					s.Send(Wire.SM_RefreshDiamond, new { Diamond = p.Diamonds });
					break;
				case Wire.MallBuyReq:
					Buy(s, p, (int)req["ProductID"], (int)req["Num"]);
					break;
				case Wire.FriendReq:
				case Wire.FriendReturnReq:
				case Wire.FriendEnergyReq:
					Friend(s, p, tag, (long)req["FriendID"], (byte)req["Opreate"]);
					break;
				case Wire.FriendNoticeReq:
					p.Level = (int)req["Level"];
					p.Score = (int)req["Score"];
					_players.Save();
					foreach (long friend in p.Friends)
						Online(friend)?.Send(Wire.SM_FriendNotice, new { FriendID = p.UserID, p.Level, p.Score });
					s.Send(Wire.Res_UpdateKing, null);
					break;
				case Wire.RestaurantLVReq:
					p.RestaurantLV = (int)req["RestaurantLV"];
					_players.Save();
					s.Send(Wire.Res_UpdateKing, null);
					break;
				case Wire.AchievementReq:
					Achievement(s, p, (int)req["AchievementId"]);
					break;
				default:
					Fail(s, Wire.FailBadRequest);
					break;
			}
		}

		/// <summary>
		/// Code 0 signs the player in on this connection; 1 = no id or ticket, 2 = not the ticket this
		/// id first signed in with.
		/// </summary>
		static void Login(Session s, long userId, string ticket)
		{
			int code = 0;
			if (userId <= 0 || string.IsNullOrEmpty(ticket)) code = 1;
			else
			{
				Player p = _players.GetOrCreate(userId);
				if (p.Ticket == null) p.Ticket = ticket;
				if (p.Ticket != ticket) code = 2;
				else
				{
					s.UserID = userId;
					_players.Save();
				}
			}
			s.Send(Wire.Res_Login, new { UserID = userId, Code = code, ServerUTC = Seconds });
		}

		static int SignMask(Player p)
		{
			DateTime monday = Today.AddDays(-WeekDay(Today));
			int mask = 0;
			for (int d = 0; d < 7; d++)
				if (p.SignDates.Contains(Key(monday.AddDays(d)))) mask |= 1 << d;
			return mask;
		}

		static object SignData(Player p)
		{
			DateTime monday = Today.AddDays(-WeekDay(Today));
			int reSigns = p.ReSignDates.Count(k => string.CompareOrdinal(k, Key(monday)) >= 0);
			var gifts = DayGifts.Select(day => day.Select(g => new { ID = g[0], Count = g[1] }).ToArray()).ToArray();
			return new { SignDays = SignMask(p), WeekDay = WeekDay(Today), ReSign = reSigns, DayGifts = gifts };
		}

		/// <summary>
		/// Signs the day offset days before today, if it is in this week and not yet signed, and gives
		/// that weekday's gifts. Diamonds among them are added to the balance kept here too.
		/// </summary>
		static void Sign(Session s, Player p, int offset)
		{
			DateTime day = Today.AddDays(-offset);
			if (offset < 0 || offset > WeekDay(Today) || p.SignDates.Contains(Key(day)))
			{
				Fail(s, Wire.FailSigned);
				return;
			}
			p.SignDates.Add(Key(day));
			if (offset > 0) p.ReSignDates.Add(Key(day));
			int[][] gifts = DayGifts[WeekDay(day)];
			foreach (int[] g in gifts)
				if (g[0] == 10001) p.Diamonds += g[1];
			_players.Save();
			s.Send(Wire.Res_WeekSign, new { SignDay = SignMask(p), Gifts = gifts.Select(g => new { ID = g[0], Count = g[1] }).ToArray() });
		}

		static void Code(Session s, Player p, string code)
		{
			if (!CodeDiamonds.TryGetValue(code, out int diamonds))
			{
				Fail(s, Wire.FailNoCode);
				return;
			}
			if (p.Codes.Contains(code))
			{
				Fail(s, Wire.FailCodeUsed);
				return;
			}
			p.Codes.Add(code);
			p.Diamonds += diamonds;
			_players.Save();
			s.Send(Wire.Res_ExchangeActive, null);
			s.Send(Wire.SM_RefreshDiamond, new { Diamond = p.Diamonds });
		}

		static void Buy(Session s, Player p, int productId, int num)
		{
			int price = productId == MallDiamondId ? num : MallPrices.TryGetValue(productId, out int unit) ? unit * num : -1;
			if (price < 0 || num <= 0)
			{
				Fail(s, Wire.FailBadRequest);
				return;
			}
			if (p.Diamonds < price)
			{
				Fail(s, Wire.FailNoDiamonds);
				return;
			}
			p.Diamonds -= price;
			_players.Save();
			s.Send(Wire.Res_Exchange, new { Diamond = p.Diamonds });
		}

		/// <summary>
		/// FriendReq: 1 asks (the other player gets SM_FriendRequest), 2 removes. FriendReturnReq: 1
		/// accepts an ask, 0 refuses it. FriendEnergyReq: a gift to a friend.
		/// </summary>
		static void Friend(Session s, Player p, byte tag, long friendId, byte op)
		{
			Player f = _players.Find(friendId);
			bool ok = f != null && f != p;
			if (ok && tag == Wire.FriendReq && op == 1)
			{
				if (!f.FriendAsks.Contains(p.UserID) && !f.Friends.Contains(p.UserID)) f.FriendAsks.Add(p.UserID);
				Online(friendId)?.Send(Wire.SM_FriendRequest, new { UserID = friendId, FriendID = p.UserID, Opreate = op });
			}
			else if (ok && tag == Wire.FriendReq && op == 2)
			{
				p.Friends.Remove(friendId);
				f.Friends.Remove(p.UserID);
			}
			else if (ok && tag == Wire.FriendReturnReq && p.FriendAsks.Remove(friendId))
			{
				if (op == 1)
				{
					p.Friends.Add(friendId);
					f.Friends.Add(p.UserID);
				}
			}
			else if (!(ok && tag == Wire.FriendEnergyReq && p.Friends.Contains(friendId)))
				ok = false;
			if (!ok)
			{
				Fail(s, Wire.FailBadRequest);
				return;
			}
			_players.Save();
			s.Send(tag == Wire.FriendReturnReq ? Wire.Res_FriendReturn : Wire.Res_Friend, new { UserID = p.UserID, FriendID = friendId, Opreate = op });
		}

		static void Achievement(Session s, Player p, int id)
		{
			if (!AchievementDiamonds.TryGetValue(id, out int diamonds))
			{
				Fail(s, Wire.FailBadRequest);
				return;
			}
			if (p.Achievements.Contains(id))
			{
				Fail(s, Wire.FailClaimed);
				return;
			}
			p.Achievements.Add(id);
			p.Diamonds += diamonds;
			_players.Save();
			s.Send(Wire.SM_RefreshDiamond, new { Diamond = p.Diamonds });
		}

		static void Command(string line)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return;
			switch (w[0])
			{
				case "diamond" when w.Length == 3:
				{
					Player p = _players.Find(long.Parse(w[1]));
					if (p == null) { Console.WriteLine("no such player"); return; }
					p.Diamonds = Math.Max(0, p.Diamonds + int.Parse(w[2]));
					_players.Save();
					Console.WriteLine($"player {p.UserID} has {p.Diamonds} diamonds");
					Online(p.UserID)?.Send(Wire.SM_RefreshDiamond, new { Diamond = p.Diamonds });
					break;
				}
				case "message" when w.Length == 2:
					Push(long.Parse(w[1]), Wire.SM_RefreshMessage, null);
					break;
				case "kick" when w.Length == 2:
					Push(long.Parse(w[1]), Wire.Res_Fail, new { FailCode = Wire.FailNotLoggedIn });
					break;
				case "announce" when w.Length >= 3:
					foreach (var s in Sessions.Where(s => s.UserID != 0))
						s.Send(Wire.SM_AnnounceNotice, new { Title = w[1], Content = string.Join(" ", w.Skip(2)) });
					break;
				case "announces":
					foreach (var s in Sessions.Where(s => s.UserID != 0)) s.Send(Wire.SM_RefreshAnnounce, null);
					break;
				case "maintenance":
					foreach (var s in Sessions) Fail(s, Wire.FailMaintenance);
					break;
				case "online":
					foreach (var s in Sessions)
						Console.WriteLine(s.UserID == 0 ? "(not signed in)" : $"{s.UserID}: {_players.Find(s.UserID).Diamonds} diamonds");
					break;
				default:
					Console.WriteLine("Commands: diamond <userId> <n> | message <userId> | kick <userId> | announce <title> <content> | announces | maintenance | online | quit");
					break;
			}
		}

		static void Push(long userId, byte type, object message)
		{
			Session s = Online(userId);
			if (s == null) Console.WriteLine("player not online");
			else s.Send(type, message);
		}
	}
}
