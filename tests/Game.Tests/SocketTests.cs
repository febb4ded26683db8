/*
 * Runs the chef server as a child process with its console piped, so a test can type commands at
 * it and wait on its log while the game plays scripted runs through HostRun. ConsoleServer gathers
 * stdout and stderr into one locked log, and Until polls that log by regex. The login pattern's
 * group yields the player id that later console commands target. The first test drains a player's
 * diamonds before a booster purchase, then checks the refusal on screen, in the server log and in
 * the stored GameState. The second keeps the game running on a background task while it pushes
 * console messages, then reads the final screen and the stored logout log.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Game.Tests
{
	/// <summary>The socket server's answers and console pushes as the player meets them. Frames run in real time.</summary>
	public class SocketTests
	{
		/// <summary>The socket server stand-in with its console open, so a test can type on it while the game runs.</summary>
		sealed class ConsoleServer : IDisposable
		{
			/// <summary>
			/// The child process, owned here: Dispose kills it and waits for its exit.
			/// </summary>
			readonly Process server;
			/// <summary>
			/// Both reader callbacks append to this log from their own threads while the test reads
			/// it, so every access locks on it.
			/// </summary>
			public readonly StringBuilder Log = new StringBuilder();

			public ConsoleServer(HostRun run)
			{
				var psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "ChefServer.dll") + "\" " + run.ChefServer.Split(':')[1])
				{
					RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
				};
				// Each run gets its own server store, named after its DataDir plus "-chef.json".
				// Environment entries must be set before Process.Start, because the child reads
				// them only when it starts.
				psi.Environment["CHEF_SERVER_DATA"] = run.DataDir + "-chef.json";
				psi.Environment["http_proxy"] = HostRun.NoWeb;
				server = Process.Start(psi);
				// A null Data marks the end of the stream and is skipped, so the log holds only
				// real lines.
				server.OutputDataReceived += (s, e) => { if (e.Data != null) lock (Log) Log.AppendLine(e.Data); };
				server.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (Log) Log.AppendLine(e.Data); };
				// The handlers are attached before reading begins, so no early line is dropped.
				server.BeginOutputReadLine();
				server.BeginErrorReadLine();
				// The constructor blocks until the server logs "listening", so a test cannot type
				// before the server is ready.
				Until("listening");
			}

			public void Type(string line)
			{
				server.StandardInput.WriteLine(line);
				// The flush sends the line to the child at once, so commands arrive in the order
				// they are typed.
				server.StandardInput.Flush();
			}

			/// <summary>Waits until the log matches the pattern count times; returns the last match's first group.</summary>
			public string Until(string pattern, int count = 1)
			{
				// The loop makes 1200 checks with 100 ms sleeps between them, so it gives up after
				// about 120 seconds.
				for (int i = 0; i < 1200; i++, Thread.Sleep(100))
				{
					MatchCollection m;
					// The whole log is matched again on each pass, so earlier lines count too.
					// With count 2, the Login pattern returns the id from the second login line.
					lock (Log) m = Regex.Matches(Log.ToString(), pattern);
					// When a pattern has no group, such as "listening", this returns an empty
					// string.
					if (m.Count >= count) return m[count - 1].Groups[1].Value;
				}
				// The timeout message carries the whole log for diagnosis. It is built under the
				// lock so the copy is not torn by an append.
				lock (Log) throw new TimeoutException("no " + pattern + " in the server's log:\n" + Log);
			}

			public void Dispose()
			{
				// Kill(true) also ends the child's descendants. WaitForExit makes sure the process
				// is gone before the enclosing HostRun is disposed.
				if (!server.HasExited) server.Kill(true);
				server.WaitForExit();
			}
		}

		/// <summary>
		/// Group 1 captures the numeric player id from a server log line of the form "-&gt;
		/// &lt;id&gt; 3 {".
		/// </summary>
		const string Login = "-> ([0-9]+) 3 \\{";

		/// <summary>
		/// Returns every stored object of one class from the run's data file. Clone is needed
		/// because the elements would be invalid once the JsonDocument is disposed.
		/// </summary>
		static JsonElement[] Stored(HostRun run, string className)
		{
			using (var doc = JsonDocument.Parse(File.ReadAllText(run.ParseFile)))
				return doc.RootElement.GetProperty("classes").GetProperty(className).EnumerateObject().Select(o => o.Value.Clone()).ToArray();
		}

		[Fact]
		public void APurchaseTheServerCannotDebitShowsTooFewDiamondsAndCreditsNothing()
		{
			using (var run = new HostRun())
			using (var server = new ConsoleServer(run))
			{
				run.Play(false, HostRun.SignUp);
				var id = server.Until(Login);
				// The wait on "(5)" confirms that the debit left 5 diamonds before the purchase
				// run starts.
				server.Type("diamond " + id + " -495");
				server.Until("player " + id + " has (5) diamonds");

				const string Buy = "tap UI/Canvas/Popup/UI_BoosterPurchase/Panel/Slides/BoosterPurchaseSlide[0]/Buy";
				var output = run.Play(false, HostRun.Then(HostRun.LogIn, "tap UI/Canvas/Panel/Ui_Landing/Map/Content/Panel0/Postcard/Grid/Level", "wait 3",
					"tap UI/Canvas/Popup/Ui_StartLevel/Panel/Play", "wait 8", "tap UI/Canvas/Panel/Ui_Game/Boosters/Spatula", "wait 3",
					Buy, "wait 1", "show", "wait 3"));
				// Only the output from the Buy tap onward is checked, so nothing from earlier
				// screens can satisfy the asserts.
				var bought = output.Substring(output.IndexOf("> " + Buy));
				Assert.Contains("Ui_Generic(Clone)/Panel/Body  Text \"钻石不足\"", bought);
				Assert.Contains("BoosterPurchaseSlide(Clone)[0]/Buy  Button", bought);
				Assert.DoesNotContain("感谢购买！", bought);
				lock (server.Log)
				{
					// The server answered the purchase with FailCode 2 and sent no type-8 message
					// to this player. The lock is held because the reader threads may still be
					// appending.
					Assert.Matches("-> " + id + " 2 \\{\"FailCode\":2\\}", server.Log.ToString());
					Assert.DoesNotMatch("-> " + id + " 8 ", server.Log.ToString());
				}
				// Exactly one GameState is stored, and each booster count in it is 0, so nothing
				// was credited.
				Assert.All(Stored(run, "GameState").Single().GetProperty("boosters").EnumerateArray(), b => Assert.Equal(0, b.GetInt32()));
			}
		}

		[Fact]
		public void ConsolePushesReachThePlayerOnTheMap()
		{
			using (var run = new HostRun())
			using (var server = new ConsoleServer(run))
			{
				run.Play(false, HostRun.SignUp);
				var id = server.Until(Login);
				// The game runs on a background task because the console must be typed on during
				// its 30-second wait.
				var game = Task.Run(() => run.Play(false, HostRun.Then(HostRun.LogIn, "wait 30", "show")));
				// Count 2 skips the sign-up login and waits for the background game's own login.
				server.Until(Login, 2);
				Thread.Sleep(10000);
				server.Type("announce 新春活动 全场钻石八折");
				server.Type("diamond " + id + " 7");
				server.Type("message " + id);
				server.Type("maintenance");
				// This pause lets the maintenance push be handled before the kick signs the player
				// out.
				Thread.Sleep(1500);
				server.Type("kick " + id);
				// Result blocks until the scripted run has finished.
				var output = game.Result;

				// The last "> show" gives the screen dump taken at the end of the wait.
				var screen = output.Substring(output.LastIndexOf("> show"));
				// Either announce popup may be at index 0 or 1, so both tests accept either.
				Assert.Matches("Ui_Announce\\(Clone\\)\\[[01]\\]/Panel/Desc  Text \"全场钻石八折\"", screen);
				Assert.Matches("Ui_Announce\\(Clone\\)\\[[01]\\]/Panel/Title  Text \"服务器维护\"", screen);
				// 500 plus the 7 pushed gives 507; the first test's debit of 495 leaving 5 also
				// implies 500 to start.
				Assert.Contains("CurrencyBar/Bar/Diamonds/Amount  Text \"507\"", screen);
				// the message push fetches the player's messages a second time
				Assert.Equal(2, Regex.Matches(output, "Internet connection detected, fetching messages").Count);
				// signed out by the server: the game logs out, its logout log keeping the diamonds pushed
				Assert.Matches("OnApplicationQuit\\(\\) - UserId: *\r?\n", output);
				Assert.Contains(Stored(run, "GLogCharacterLogout"), log => log.GetProperty("diamond").GetInt32() == 507);
			}
		}
	}
}
