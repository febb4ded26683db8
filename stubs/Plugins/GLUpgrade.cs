// Stand-in for the GLUpgrade Android in-app updater: this build is always the latest, so no update is ever offered.
using System.Net.NetworkInformation;
using UnityEngine;

/// <summary>What the updater last reported; stays empty since no download ever runs.</summary>
public class GLUpgradeCallback
{
	public string message = string.Empty;
}

public static class GLUpgrade
{
	static readonly GLUpgradeCallback callback = new GLUpgradeCallback();
	static string gameId, channelId, dataSubmitUrl, verCtrlUrl;

	public static GLUpgradeCallback getCallback()
	{
		return callback;
	}

	public static void gluInit()
	{
	}

	/// <summary>1 when a network is up, else 0.</summary>
	public static int checkNetworkStatus()
	{
		return NetworkInterface.GetIsNetworkAvailable() ? 1 : 0;
	}

	public static void SetGameId(string id) { gameId = id; }
	public static void SetChannelId(string id) { channelId = id; }
	public static void SetDataSubmitUrl(string url) { dataSubmitUrl = url; }
	public static void SetVerCtrlUrl(string url) { verCtrlUrl = url; }

	/// <summary>1 when an update is available: never here, so 0.</summary>
	public static int InitUpgrade(string mode)
	{
		Debug.Log("GLUpgrade: game " + gameId + ", channel " + channelId + ": no update available");
		return 0;
	}

	public static void startUpdate()
	{
		Debug.Log("GLUpgrade: no update to download");
	}
}
