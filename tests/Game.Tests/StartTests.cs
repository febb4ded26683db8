using System.IO;
using Xunit;

namespace Game.Tests
{
	/// <summary>Boot and the title screen, offline (no server running).</summary>
	public class StartTests
	{
		[Fact]
		public void OfflinePlayerIsCreatedSavedAndLoadedOnTheNextStart()
		{
			using (var run = new HostRun())
			{
				var first = run.Play(true, "wait 30", "show");
				Assert.Contains("GenerateLocalUser()", first);
				Assert.Contains("state: TitleState", first);
				Assert.Contains("Ui_Title(Clone)/Connect", first);
				Assert.True(File.Exists(Path.Combine(run.DataDir, "LocalUser")));

				var second = run.Play(true, "wait 30", "show");
				Assert.DoesNotContain("GenerateLocalUser()", second);
				Assert.Contains("state: TitleState", second);
			}
		}
	}
}
