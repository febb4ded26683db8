// Stand-in for the Internet Reachability Verifier plug-in: the network counts as verified when a TCP connection to the game server opens.
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Checks at Start and then every few seconds by opening a TCP connection to the game server's address, the CHEF_SERVER
/// setting (host:port) or else 127.0.0.1:3000, and reports each change of status through statusChangedDelegate.
/// </summary>
public class InternetReachabilityVerifier : MonoBehaviour
{
	public enum Status
	{
		Offline,
		PendingVerification,
		Error,
		Mismatch,
		NetVerified
	}

	public delegate void StatusChangedDelegate(Status newStatus);

	public event StatusChangedDelegate statusChangedDelegate;

	const float CheckInterval = 5f;
	const int ConnectTimeoutMs = 3000;

	Status status = Status.PendingVerification;
	Task<string> check;
	float nextCheck;

	public string lastError { get; private set; } = string.Empty;

	void Start()
	{
		StartCheck();
	}

	void Update()
	{
		if (check == null)
		{
			if (Time.time >= nextCheck) StartCheck();
			return;
		}
		if (!check.IsCompleted) return;
		string error = check.Result;
		check = null;
		nextCheck = Time.time + CheckInterval;
		if (error == null) SetStatus(Status.NetVerified, string.Empty);
		else SetStatus(Status.Offline, error);
	}

	void StartCheck()
	{
		string address = Environment.GetEnvironmentVariable("CHEF_SERVER");
		if (string.IsNullOrEmpty(address)) address = "127.0.0.1:3000";
		int colon = address.LastIndexOf(':');
		int port;
		string host = colon > 0 ? address.Substring(0, colon) : string.Empty;
		if (colon <= 0 || !int.TryParse(address.Substring(colon + 1), out port) || (host != "127.0.0.1" && host != "localhost"))
		{
			nextCheck = Time.time + CheckInterval;
			SetStatus(Status.Error, "CHEF_SERVER must be 127.0.0.1:port (or localhost:port), not \"" + address + "\"");
			return;
		}
		check = Task.Run(() => Connect(host, port));
	}

	/// <summary>Null when the connection opened, else why it did not.</summary>
	static async Task<string> Connect(string host, int port)
	{
		try
		{
			using (var client = new TcpClient())
			{
				Task connect = client.ConnectAsync(host, port);
				if (await Task.WhenAny(connect, Task.Delay(ConnectTimeoutMs)) != connect) return "connection to " + host + ":" + port + " timed out";
				await connect;
				return null;
			}
		}
		catch (Exception e)
		{
			return e.Message;
		}
	}

	void SetStatus(Status newStatus, string error)
	{
		lastError = error;
		if (newStatus == status) return;
		status = newStatus;
		Debug.Log("InternetReachabilityVerifier: " + newStatus + (string.IsNullOrEmpty(error) ? string.Empty : " (" + error + ")"));
		if (statusChangedDelegate != null) statusChangedDelegate(newStatus);
	}
}
