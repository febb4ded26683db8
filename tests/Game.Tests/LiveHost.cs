using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The host in real time (as the server's replies need), driven a command at a time while it runs: the settings HostRun
	/// gives its host, with the run's Parse store and socket server, in the run's data folder or another player's.
	/// </summary>
	sealed class LiveHost : IDisposable
	{
		readonly Process process;
		readonly StringBuilder output = new StringBuilder();
		int marks;

		public LiveHost(HostRun run, string dataDir = null)
		{
			dataDir = dataDir ?? run.DataDir;
			Directory.CreateDirectory(dataDir);
			var psi = HostRun.Start("Host.dll", "", dataDir);
			psi.Environment["PARSE_DATA"] = run.ParseFile;
			psi.Environment["CHEF_SERVER"] = run.ChefServer;
			process = Process.Start(psi);
			process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
			process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
		}

		public void Send(params string[] commands)
		{
			foreach (var c in commands) process.StandardInput.WriteLine(c);
			process.StandardInput.Flush();
		}

		/// <summary>Runs a command and returns what it printed (up to an echo of a path no object has).</summary>
		public string Ask(string command)
		{
			var mark = "MARK" + (++marks);
			int from;
			lock (output) from = output.Length;
			Send(command, "show " + mark);
			var end = "no active object at " + mark;
			var clock = Stopwatch.StartNew();
			while (clock.Elapsed.TotalSeconds < 60)
			{
				lock (output)
				{
					var text = output.ToString(from, output.Length - from);
					int i = text.IndexOf(end, StringComparison.Ordinal);
					if (i >= 0) return text.Substring(0, i);
				}
				System.Threading.Thread.Sleep(100);
			}
			throw new TimeoutException("the host did not answer " + command + ":\n" + All);
		}

		/// <summary>Looks at the screen each second of game time until it shows the text; returns that screen.</summary>
		public string Until(string text, int seconds = 40) { return Until(x => x.Contains(text), text, seconds); }

		public string Until(Func<string, bool> shows, string what, int seconds = 40)
		{
			for (int i = 0; i < seconds; i++)
			{
				var screen = Ask("show");
				if (shows(screen)) return screen;
				Ask("wait 1");
			}
			throw new Xunit.Sdk.XunitException("the screen never showed " + what + ":\n" + All);
		}

		/// <summary>Waits a second of game time at a time until the host has printed the text.</summary>
		public void UntilLogged(string text, int seconds = 20)
		{
			for (int i = 0; i < seconds && !All.Contains(text); i++) Ask("wait 1");
			Assert.True(All.Contains(text), "the host never logged " + text + ":\n" + All);
		}

		/// <summary>Drags two neighbouring chips (off jelly) that, traded, make a line of three.</summary>
		public void Match()
		{
			Ask("wait 1");
			var move = FindMove(Ask("show MatchThree/Field"), false);
			if (move == null) throw new Xunit.Sdk.XunitException("no move on the board:\n" + All);
			Send("drag MatchThree/Field/Slot_" + move[0] + " MatchThree/Field/Slot_" + move[1]);
		}

		/// <summary>A first start: sign up, skip the comic, close the map's first tip and the day's announcement; answers the player's id.</summary>
		public string SignUp()
		{
			Until("Ui_Tip40(Clone)/NoThanks  Button");
			Send("tap UI/Canvas/Popup/Ui_Tip40/NoThanks", "wait 1", HostRun.Connect);
			Until("state: ComicState");
			Send("key Escape");
			Close("Ui_Tip0", "Body");
			Close("Ui_Announce", "Panel/Close");
			Until(x => x.Contains("popups: none"), "the map with no popup");
			return Regex.Match(All, "signed in player ([0-9]+)").Groups[1].Value;
		}

		/// <summary>A later start: connect and reach the map (the day's first later start shows no daily popup); answers the map.</summary>
		public string LogIn()
		{
			Until("Ui_Title(Clone)/Connect  Button");
			Send(HostRun.Connect);
			return Until(x => x.Contains("state: LandingState") && x.Contains("popups: none"), "the map with no popup");
		}

		/// <summary>Waits for the popup, then taps its button until it has gone.</summary>
		public void Close(string popup, string button)
		{
			Until(popup + "(Clone)/" + button);
			for (int i = 0; i < 20 && Ask("show").Contains(popup + "(Clone)/" + button); i++) Send("tap UI/Canvas/Popup/" + popup + "/" + button, "wait 1");
		}

		public string All { get { lock (output) return output.ToString(); } }

		/// <summary>Two neighbouring slots ("x_y") whose chips (on jelly and bombs by their colour, unless not asked), traded, make a line of three; null if none.</summary>
		public static string[] FindMove(string board, bool onJelly = true)
		{
			var colors = new Dictionary<(int, int), string>();
			foreach (System.Text.RegularExpressions.Match m in Regex.Matches(board, @"Slot_(\d+)_(\d+)  \[Slot, SlotForChip\]\r?\n( +Jelly  \[.*\]\r?\n)? +([A-Za-z]+)(\w*)  \[Chip"))
				if (onJelly || (!m.Groups[3].Success && m.Groups[5].Length == 0))
					colors[(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value))] = m.Groups[4].Value;
			Func<Dictionary<(int, int), string>, int, int, bool> line = (b, x, y) =>
			{
				foreach (var (dx, dy) in new[] { (1, 0), (0, 1) })
				{
					int n = 1;
					for (int i = 1; b.TryGetValue((x + dx * i, y + dy * i), out var c) && c == b[(x, y)]; i++) n++;
					for (int i = 1; b.TryGetValue((x - dx * i, y - dy * i), out var c) && c == b[(x, y)]; i++) n++;
					if (n >= 3) return true;
				}
				return false;
			};
			foreach (var a in colors.Keys.ToList())
				foreach (var b in new[] { (a.Item1 + 1, a.Item2), (a.Item1, a.Item2 + 1) })
				{
					if (!colors.ContainsKey(b)) continue;
					var t = new Dictionary<(int, int), string>(colors) { [a] = colors[b], [b] = colors[a] };
					if (line(t, a.Item1, a.Item2) || line(t, b.Item1, b.Item2))
						return new[] { a.Item1 + "_" + a.Item2, b.Item1 + "_" + b.Item2 };
				}
			return null;
		}

		public void Dispose()
		{
			try { Send("quit"); process.StandardInput.Close(); } catch (IOException) { }
			if (!process.WaitForExit(20000)) process.Kill(true);
			process.WaitForExit();
			process.Dispose();
		}
	}
}
