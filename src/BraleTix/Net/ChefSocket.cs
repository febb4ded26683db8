using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LANTAVAN.Server;
using MessageControlSpace;
using Newtonsoft.Json;
using UnityEngine;

namespace BraleTix.Net
{
	/// <summary>
	/// TCP connection to the game server. Its own thread connects, writes queued requests and reads
	/// replies into the MessageControl queue. The address is the CHEF_SERVER environment variable
	/// (host:port), else Constants.LOGIN_SERVER / LOGIN_PORT; only loopback addresses are used.
	/// </summary>
	public class ChefSocket
	{
		private readonly NetManager _manager;
		private readonly MessageControl _control;
		private readonly Queue<byte[]> _sendQueue = new Queue<byte[]>();
		private TcpClient _client;
		private Thread _thread;
		private volatile bool _started;
		private volatile bool _closed;
		private volatile bool _inBackstage;

		public ChefSocket(NetManager manager, MessageControl control)
		{
			_manager = manager;
			_control = control;
			StartThread();
		}

		/// <summary>
		/// True while connected and not closed.
		/// </summary>
		public bool GetSocketStartFlag()
		{
			return _started;
		}

		/// <summary>
		/// Queues the request for the socket thread; false when not connected.
		/// </summary>
		public bool SendMassage(byte tag, object message)
		{
			if (!_started) {
				return false;
			}
			byte[] frame = MessageFrame.Build(tag, JsonConvert.SerializeObject(message));
			lock (_sendQueue) {
				_sendQueue.Enqueue(frame);
			}
			return true;
		}

		/// <summary>
		/// Coming back to the foreground reconnects if the connection dropped meanwhile.
		/// </summary>
		public void SetInBackstage(bool inBackground)
		{
			_inBackstage = inBackground;
			if (!inBackground && !_closed && !_thread.IsAlive) {
				StartThread();
			}
		}

		public void SocketClose()
		{
			_closed = true;
			_started = false;
			TcpClient client = _client;
			if (client != null) {
				client.Close();
			}
		}

		private void StartThread()
		{
			_thread = new Thread(Run);
			_thread.IsBackground = true;
			_thread.Name = "ChefSocket";
			_thread.Start();
		}

		private void Run()
		{
			try {
				string host;
				int port;
				ServerAddress(out host, out port);
				// Only a loopback address or "localhost" is used, so no name is looked up elsewhere.
				IPAddress address;
				if (!IPAddress.TryParse(host, out address)) {
					address = host == "localhost" ? IPAddress.Loopback : null;
				}
				if (address != null && !IPAddress.IsLoopback(address)) {
					address = null;
				}
				if (address == null) {
					Debug.LogWarning("ChefSocket: " + host + " is not a local address, not connecting");
					return;
				}
				_client = new TcpClient(address.AddressFamily);
				_client.NoDelay = true;
				if (!_client.ConnectAsync(address, port).Wait(5000)) {
					throw new TimeoutException("connect timed out");
				}
				NetworkStream stream = _client.GetStream();
				lock (_sendQueue) {
					_sendQueue.Clear();
				}
				_started = !_closed;
				Debug.Log("ChefSocket: connected to " + address + ":" + port);
				while (!_closed) {
					while (true) {
						byte[] frame;
						lock (_sendQueue) {
							if (_sendQueue.Count == 0) {
								break;
							}
							frame = _sendQueue.Dequeue();
						}
						stream.Write(frame, 0, frame.Length);
					}
					if (_client.Client.Poll(20000, SelectMode.SelectRead)) {
						byte type;
						string json;
						if (!MessageFrame.Read(stream, out type, out json)) {
							Debug.Log("ChefSocket: server closed the connection");
							break;
						}
						_control.AddMessage(type, json);
					}
				}
			} catch (Exception e) {
				if (!_closed) {
					Debug.LogWarning("ChefSocket: " + (e.InnerException ?? e).Message);
				}
			} finally {
				_started = false;
				if (_client != null) {
					_client.Close();
				}
			}
		}

		private static void ServerAddress(out string host, out int port)
		{
			host = Constants.LOGIN_SERVER;
			port = Constants.LOGIN_PORT;
			string setting = Environment.GetEnvironmentVariable("CHEF_SERVER");
			if (string.IsNullOrEmpty(setting)) {
				return;
			}
			int colon = setting.LastIndexOf(':');
			if (colon < 0) {
				host = setting;
				return;
			}
			host = setting.Substring(0, colon);
			port = int.Parse(setting.Substring(colon + 1));
		}
	}
}
