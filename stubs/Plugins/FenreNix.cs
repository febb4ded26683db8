// Stand-in for the FenreNix channel SDK and its ChefSDK facade: sign-in of a local player kept in persistentDataPath, the channel's friend list and price list; pay always answers unpaid.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>code 0 is success; data carries the SDK's answer (userid and ticket for a login, data for the product config).</summary>
public delegate void FenreNixCallback(int code, string msg, NameValueCollection data);

/// <summary>
/// The channel SDK. Its answers come back on a later frame, on the main thread, as the native SDK's do. The player is the
/// one in persistentDataPath/FenreNixPlayer.json (a numeric user id and a ticket), made at the first login and kept, so
/// the same player comes back. The channel knows every player who signed in beside the same game store (the file PARSE_DATA
/// names, which the players on this machine share): its list of user ids is kept next to that file, and each player's
/// friends are the channel's other players.
/// </summary>
public class FenreNix
{
	public const int PayNotCompleted = -1;

	static FenreNix instance;

	public static FenreNix GetInstance()
	{
		return instance ?? (instance = new FenreNix());
	}

	/// <summary>This build's distribution channel: the local one.</summary>
	public string GetChannelCode()
	{
		return "local";
	}

	public void Login(FenreNixCallback callback)
	{
		JObject player = LocalPlayer();
		var data = new NameValueCollection { { "userid", (string)player["userid"] }, { "ticket", (string)player["ticket"] } };
		ChannelPlayers(data["userid"]);
		Debug.Log("[FenreNix SDK] signed in player " + data["userid"]);
		FenreNixDispatcher.Post(() => callback(0, "success", data));
	}

	public void LoginArea(string areaId)
	{
		Debug.Log("[FenreNix SDK] entered area " + areaId);
	}

	public void Logout(FenreNixCallback callback)
	{
		Debug.Log("[FenreNix SDK] signed out");
		FenreNixDispatcher.Post(() => callback(0, "success", new NameValueCollection()));
	}

	public void ShowFloatIcon(bool show, int position)
	{
	}

	/// <summary>The prices (yuan) this channel sells the game's real-money deals at, by product code.</summary>
	static readonly Dictionary<string, int> Prices = new Dictionary<string, int>
	{
		{ "hb.comp.starterpacksmall", 6 }, { "hb.comp.starterpacklarge", 30 }, { "hb.comp.catchsmall", 6 }, { "hb.comp.catchlarge", 30 },
		{ "hb.comp.buffetsmall", 6 }, { "hb.comp.buffetlarge", 30 }, { "hb.comp.lunchsmall", 6 }, { "hb.comp.lunchlarge", 30 },
		{ "hb.comp.christmassmall", 6 }, { "hb.comp.christmaslarge", 30 },
	};

	/// <summary>The channel's price list, as JSON {result, message:[{money, product_code}]}.</summary>
	public void GetProductConfig(FenreNixCallback callback)
	{
		var message = new JArray(Prices.Select(p => new JObject { { "money", p.Value.ToString() }, { "product_code", p.Key } }));
		var data = new NameValueCollection { { "data", new JObject { { "result", 0 }, { "message", message } }.ToString() } };
		FenreNixDispatcher.Post(() => callback(0, "success", data));
	}

	/// <summary>No payment channel exists here: every payment answers unpaid.</summary>
	public void Pay(string orderId, string areaId, string productId, string extra, FenreNixCallback callback)
	{
		Debug.Log("[FenreNix SDK] pay for " + productId + " (order " + orderId + ", area " + areaId + "): not paid");
		var data = new NameValueCollection { { "orderId", orderId }, { "productId", productId } };
		FenreNixDispatcher.Post(() => callback(PayNotCompleted, "payment not completed", data));
	}

	/// <summary>The signed-in player's friends: data holds a "userid" value for each of the channel's other players.</summary>
	public void GetFriends(FenreNixCallback callback)
	{
		string self = (string)LocalPlayer()["userid"];
		var data = new NameValueCollection();
		foreach (string id in ChannelPlayers(null).Where(id => id != self)) data.Add("userid", id);
		FenreNixDispatcher.Post(() => callback(0, "success", data));
	}

	/// <summary>The channel's user ids, adding newId if it is new; the file is held shut while it is read and written.</summary>
	static List<string> ChannelPlayers(string newId)
	{
		string store = Environment.GetEnvironmentVariable("PARSE_DATA");
		if (string.IsNullOrEmpty(store)) store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".chef-parse", "parse-data.json");
		string path = Path.GetFullPath(store) + ".fenrenix";
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		for (int tries = 0; ; tries++)
		{
			try
			{
				using (var file = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
				{
					var ids = new StreamReader(file).ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries).ToList();
					if (newId != null && !ids.Contains(newId))
					{
						ids.Add(newId);
						var writer = new StreamWriter(file);
						writer.Write(newId + "\n");
						writer.Flush();
					}
					return ids;
				}
			}
			catch (IOException) when (tries < 100) { Thread.Sleep(20); }
		}
	}

	static JObject LocalPlayer()
	{
		string path = Path.Combine(Application.persistentDataPath, "FenreNixPlayer.json");
		if (File.Exists(path)) return JObject.Parse(File.ReadAllText(path));
		var player = new JObject
		{
			["userid"] = (100000000L + RandomNumberGenerator.GetInt32(900000000)).ToString(),
			["ticket"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(16))
		};
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, player.ToString());
		return player;
	}
}

/// <summary>The callbacks ChefSDK hands SDK answers to: loginCallback and payCallback note them, buyCallBack is the store's.</summary>
public class ChefSDKCallback
{
	public FenreNixCallback loginCallback;
	public FenreNixCallback payCallback;
	public FenreNixCallback buyCallBack;
}

/// <summary>The game's facade over the channel SDK: holds the signed-in player's name and ticket.</summary>
public class ChefSDK
{
	static ChefSDK instance;

	readonly ChefSDKCallback callback = new ChefSDKCallback();
	string userName = string.Empty;
	string ticket = string.Empty;
	bool initialised;

	ChefSDK()
	{
		callback.loginCallback = (code, msg, data) => Debug.Log("[ChefSDK] login answered " + code + " " + msg);
		callback.payCallback = (code, msg, data) => Debug.Log("[ChefSDK] pay answered " + code + " " + msg);
	}

	public static ChefSDK GetInstance()
	{
		return instance ?? (instance = new ChefSDK());
	}

	public ChefSDKCallback GetCallback()
	{
		return callback;
	}

	public void fenrenixInit()
	{
		if (initialised) return;
		initialised = true;
		Debug.Log("[ChefSDK] initialised on channel " + FenreNix.GetInstance().GetChannelCode());
	}

	/// <summary>Pays through the channel SDK; the answer goes to payCallback and then to buyCallBack.</summary>
	public void fenrenixPay(string orderId, string areaId, string productId, string extra)
	{
		FenreNix.GetInstance().Pay(orderId, areaId, productId, extra, (code, msg, data) =>
		{
			if (callback.payCallback != null) callback.payCallback(code, msg, data);
			if (callback.buyCallBack != null) callback.buyCallBack(code, msg, data);
		});
	}

	public string getUserName() { return userName; }
	public void setUserName(string name) { userName = name ?? string.Empty; }
	public string getTicket() { return ticket; }
	public void setTicket(string value) { ticket = value ?? string.Empty; }

	public bool hasLogin()
	{
		return ticket.Length > 0;
	}
}

/// <summary>Delivers SDK answers on the main thread at the next frame, from an object kept across scenes.</summary>
internal class FenreNixDispatcher : MonoBehaviour
{
	static FenreNixDispatcher instance;
	readonly Queue<Action> pending = new Queue<Action>();

	internal static void Post(Action answer)
	{
		if (instance == null)
		{
			var holder = new GameObject("FenreNixSDK");
			DontDestroyOnLoad(holder);
			instance = holder.AddComponent<FenreNixDispatcher>();
		}
		instance.pending.Enqueue(answer);
	}

	void Update()
	{
		while (pending.Count > 0) pending.Dequeue()();
	}
}
