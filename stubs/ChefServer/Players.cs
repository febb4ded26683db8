// Stand-in for the game's socket server: the players it keeps, in one JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace ChefServer
{
	class Player
	{
		public long UserID;
		public string Ticket;
		public int Diamonds;
		public int Coins;
		public int RestaurantLV;
		public int Level;
		public int Score;
		/// <summary>Days signed, "yyyy-MM-dd" in server time.</summary>
		public List<string> SignDates = new List<string>();
		/// <summary>Days made up after they passed.</summary>
		public List<string> ReSignDates = new List<string>();
		public List<string> Codes = new List<string>();
		public List<int> Achievements = new List<int>();
		public List<long> Friends = new List<long>();
		/// <summary>Players who asked to be this player's friend.</summary>
		public List<long> FriendAsks = new List<long>();
	}

	/// <summary>
	/// Every player, loaded from the data file at start and written back after each change.
	/// </summary>
	class Players
	{
		/// <summary>The game's starting premium balance (Constants.INITIAL_PREM_CURRENCY).</summary>
		public const int StartDiamonds = 500;

		readonly string _path;
		readonly Dictionary<long, Player> _players;

		public Players(string path)
		{
			_path = path;
			_players = File.Exists(path)
				? JsonConvert.DeserializeObject<Dictionary<long, Player>>(File.ReadAllText(path)) ?? new Dictionary<long, Player>()
				: new Dictionary<long, Player>();
		}

		public int Count => _players.Count;

		public Player Find(long userId) => _players.TryGetValue(userId, out var p) ? p : null;

		public Player GetOrCreate(long userId)
		{
			if (!_players.TryGetValue(userId, out var p))
				_players[userId] = p = new Player { UserID = userId, Diamonds = StartDiamonds };
			return p;
		}

		public void Save()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(_path));
			Directory.CreateDirectory(dir);
			string temp = _path + ".tmp";
			File.WriteAllText(temp, JsonConvert.SerializeObject(_players, Formatting.Indented));
			File.Move(temp, _path, true);
		}
	}
}
