using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Game.Tests
{
	/// <summary>Runs the game in its host as a player would: a fresh process fed commands on standard input.</summary>
	public sealed class HostRun : IDisposable
	{
		public readonly string DataDir = Path.Combine(Path.GetTempPath(), "chef-test-" + Guid.NewGuid().ToString("N"));
		/// <summary>The game server's address: a closed port unless a server is started.</summary>
		public string ChefServer = "127.0.0.1:" + FreePort();
		Process server;
		/// <summary>What the socket server stand-in printed.</summary>
		public readonly StringBuilder ServerLog = new StringBuilder();
		/// <summary>The Parse stand-in's store file, shared by every player of this run.</summary>
		public string ParseFile { get { return Path.Combine(DataDir, "..", Path.GetFileName(DataDir) + "-parse.json"); } }

		/// <summary>.NET's http_proxy for every run: web calls go to a closed port of 127.0.0.1 and fail at once, with no name looked up.</summary>
		public const string NoWeb = "http://127.0.0.1:9";

		public const string Connect = "tap UI/Canvas/Panel/Ui_Title/Connect";
		/// <summary>A first start: sign up, skip the comic, close the map's first tip.</summary>
		public static readonly string[] SignUp = { "wait 12", "tap UI/Canvas/Popup/Ui_Tip40/NoThanks", "wait 1", Connect, "wait 4", "key Escape", "wait 5",
			"tap UI/Canvas/Popup/Ui_Tip0/Body", "wait 2" };
		/// <summary>A later start: connect, then close the daily social popup whichever it is.</summary>
		public static readonly string[] LogIn = { "wait 12", Connect, "wait 6", "tap UI/Canvas/Popup/UI_FriendRequests/Panel/Close",
			"tap UI/Canvas/Popup/UI_InviteFriends/Panel/Close", "wait 2" };

		public static string[] Then(string[] start, params string[] more)
		{
			var all = new string[start.Length + more.Length];
			start.CopyTo(all, 0);
			more.CopyTo(all, start.Length);
			return all;
		}

		public HostRun() { Directory.CreateDirectory(DataDir); }

		public static string RepoRoot
		{
			get
			{
				var dir = new DirectoryInfo(AppContext.BaseDirectory);
				while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Game.sln"))) dir = dir.Parent;
				return dir.FullName;
			}
		}

		public static int FreePort()
		{
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			var port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		internal static ProcessStartInfo Start(string dll, string args, string dataDir)
		{
			var psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, dll) + "\" " + args)
			{
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
				UseShellExecute = false, WorkingDirectory = dataDir,
			};
			psi.Environment["GAME_DATA_DIR"] = dataDir;
			psi.Environment["PARSE_DATA"] = Path.Combine(dataDir, "..", Path.GetFileName(dataDir) + "-parse.json");
			psi.Environment["CHEF_SERVER_DATA"] = Path.Combine(dataDir, "..", Path.GetFileName(dataDir) + "-chef.json");
			psi.Environment["GAME_ASSETS"] = Path.Combine(RepoRoot, "Assets");
			psi.Environment["http_proxy"] = NoWeb;
			return psi;
		}

		/// <summary>Starts the socket server stand-in on ChefServer's port.</summary>
		public void StartServer()
		{
			server = Process.Start(Start("ChefServer.dll", ChefServer.Split(':')[1], DataDir));
			server.OutputDataReceived += (s, e) => { if (e.Data != null) lock (ServerLog) ServerLog.AppendLine(e.Data); };
			server.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (ServerLog) ServerLog.AppendLine(e.Data); };
			server.BeginOutputReadLine();
			server.BeginErrorReadLine();
			for (int i = 0; i < 100; i++)
			{
				try { using (new TcpClient("127.0.0.1", int.Parse(ChefServer.Split(':')[1]))) return; }
				catch (SocketException) { System.Threading.Thread.Sleep(100); }
			}
		}

		/// <summary>Runs the game with these commands (then quit) and returns everything it printed.</summary>
		public string Play(bool fast, params string[] commands)
		{
			var psi = Start("Host.dll", fast ? "--fast" : "", DataDir);
			psi.Environment["CHEF_SERVER"] = ChefServer;
			using (var p = Process.Start(psi))
			{
				var output = new StringBuilder();
				p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
				p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
				p.BeginOutputReadLine();
				p.BeginErrorReadLine();
				foreach (var c in commands) p.StandardInput.WriteLine(c);
				p.StandardInput.WriteLine("quit");
				p.StandardInput.Close();
				if (!p.WaitForExit(180000)) p.Kill(true);
				p.WaitForExit();
				lock (output) return output.ToString();
			}
		}

		public void Dispose()
		{
			if (server != null && !server.HasExited) { server.Kill(true); server.WaitForExit(); }
			try { Directory.Delete(DataDir, true); } catch (IOException) { }
			foreach (var f in new[] { ParseFile, ParseFile + ".lock", ParseFile + ".fenrenix", DataDir + "-chef.json" }) File.Delete(f);
		}
	}
}
