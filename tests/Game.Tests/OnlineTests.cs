using System.IO;
using Xunit;

namespace Game.Tests
{
	/// <summary>Online: the socket server stand-in runs, the Parse stand-in keeps the players. Frames run in real time.</summary>
	public class OnlineTests
	{
		const string Connect = "tap UI/Canvas/Panel/Ui_Title/Connect";

		[Fact]
		public void FirstStartSignsUpThroughTheComicAndTheNextLogsInAndFetches()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				var first = run.Play(false, "wait 12", "tap UI/Canvas/Popup/Ui_Tip40/NoThanks", "wait 1", Connect, "wait 4", "show", "wait 9", "show");
				Assert.Contains("UserController - SignUp()", first);
				Assert.Contains("state: ComicState", first);
				Assert.Contains("state: LandingState", first);
				Assert.Contains("\"_User\"", File.ReadAllText(run.ParseFile));

				var second = run.Play(false, "wait 12", Connect, "wait 6", "show");
				Assert.Contains("UserController - FetchUserData()", second);
				Assert.DoesNotContain("UserController - SignUp()", second);
				Assert.DoesNotContain("state: ComicState", second);
				Assert.Contains("state: LandingState", second);
			}
		}

		[Fact]
		public void RequiredVersionAboveTheBuildStopsBootAtTheUpdatePopup()
		{
			using (var run = new HostRun())
			{
				File.WriteAllText(run.ParseFile, "{\"config\":{\"requiredVersionAndroid\":\"2.0.0\",\"binaryVersionAndroid\":\"2.0.0\"},\"classes\":{}}");
				run.StartServer();
				var output = run.Play(false, "wait 12", "show");
				Assert.Contains("popups: MajorUpdatePopup", output);
				Assert.Contains("state: InitState", output);
				Assert.DoesNotContain("Initialization Finished", output);
			}
		}

		[Fact]
		public void LogOutSendsTheCoinsToTheServerAndQuits()
		{
			using (var run = new HostRun())
			{
				run.StartServer();
				var output = run.Play(false, "wait 12", "tap UI/Canvas/Popup/Ui_Tip40/NoThanks", "wait 1", Connect, "wait 4", "key Escape", "wait 4",
					"tap UI/Canvas/Panel/Ui_Landing/NavBar/Options", "wait 3", "tap UI/Canvas/Popup/Ui_Options/Panel/Connect",
					"tap UI/Canvas/Popup/Ui_Options/Panel/Close", "wait 3", "tap UI/Canvas/Popup/Ui_Generic/Panel/Buttons/GenericButton[0]", "wait 2");
				Assert.Contains("Application.Quit", output);
				System.Threading.Thread.Sleep(500);
				lock (run.ServerLog) Assert.Matches("<- [0-9]+ 2 \\{\"UserID\"", run.ServerLog.ToString());
			}
		}
	}
}
