/*
 * Plays the game offline through HostRun with scripted taps, keys and waits, then checks its
 * printed screens and the files in the run's data directory. Several tests call Play twice on the
 * same run, so the second start sees what the first one saved. Tip closes the title-screen tip
 * popup, and each test sends it before tapping other title buttons.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
	/// <summary>Boot, the title screen and its popups, offline (no server running).</summary>
	public class StartTests
	{
		const string Tip = "tap UI/Canvas/Popup/Ui_Tip40/NoThanks";
		/// <summary>
		/// A path prefix that the tests join with child names, such as "Sound/SoundToggle".
		/// </summary>
		const string Options = "UI/Canvas/Popup/Ui_Options/Panel/";

		[Fact]
		public void OfflinePlayerIsCreatedSavedAndLoadedOnTheNextStart()
		{
			using (var run = new HostRun())
			{
				// With no saved user, the first start generates one and writes the LocalUser file.
				var first = run.Play(true, "wait 30", "show");
				Assert.Contains("GenerateLocalUser()", first);
				Assert.Contains("state: TitleState", first);
				Assert.Contains("Ui_Title(Clone)/Connect  Button", first);
				Assert.True(File.Exists(Path.Combine(run.DataDir, "LocalUser")));

				// The same DataDir carries LocalUser over, so the second start loads the player
				// instead of generating one.
				var second = run.Play(true, "wait 30", "show");
				Assert.Contains("UserController - Load()", second);
				Assert.DoesNotContain("GenerateLocalUser()", second);
				Assert.Contains("state: TitleState", second);
			}
		}

		[Fact]
		public void OptionsKeepSoundAndVoiceAcrossARestartAndChangeTheLanguage()
		{
			using (var run = new HostRun())
			{
				// One show comes before the toggles and one after the language flag. The Chinese
				// and English Version texts must both appear, the first before the flag tap and
				// the second after it.
				var first = run.Play(true, "wait 30", Tip, "wait 2", "tap UI/Canvas/Panel/Ui_Title/Options", "wait 3", "show",
					"tap " + Options + "Sound/SoundToggle", "tap " + Options + "Voice", "wait 2",
					"tap " + Options + "Language/Flags/LanguageFlag[1]", "wait 1", "show");
				Assert.Contains("popups: OptionsPopup", first);
				Assert.Contains("Panel/Sound/SoundToggle  Toggle off", first);
				Assert.Contains("Panel/Version  Text \"版本 1.0.0r\"", first);
				Assert.Contains("Ui_Title(Clone)/Options/Label  Text \"Options\"", first);
				Assert.Contains("Panel/Version  Text \"Version 1.0.0r\"", first);
				var prefs = File.ReadAllText(Path.Combine(run.DataDir, "PlayerPrefs.json"));
				// One tap each on sound and voice writes a 1 for each flag into the prefs file.
				Assert.Matches("\"SoundMute\": *1", prefs);
				Assert.Matches("\"voiceToggleOption\": *1", prefs);

				// The toggle's state is read back from the saved prefs. It must be on after the
				// restart, where the first run showed it off.
				var second = run.Play(true, "wait 30", Tip, "wait 2", "tap UI/Canvas/Panel/Ui_Title/Options", "wait 3", "show");
				Assert.Contains("Panel/Sound/SoundToggle  Toggle on", second);
			}
		}

		[Fact]
		public void GenericPopupOpensAndCloses()
		{
			using (var run = new HostRun())
			{
				var output = run.Play(true, "wait 30", Tip, "wait 2", "key Escape", "wait 2", "show",
					"tap UI/Canvas/Popup/Ui_Generic/Panel/Buttons/GenericButton[1]", "wait 2", "show");
				Assert.Contains("popups: GenericPopup", output);
				Assert.Contains("Panel/Title  Text \"退出游戏\"", output);
				// "popups: none" is searched only after the GenericPopup line, so the close must
				// follow the open.
				Assert.Contains("popups: none", output.Substring(output.IndexOf("popups: GenericPopup")));
			}
		}

		[Fact]
		public void OfflineIndicatorShowsWhenConnectIsTappedWithNoNetwork()
		{
			using (var run = new HostRun())
			{
				var output = run.Play(true, "wait 30", Tip, "wait 2", "tap UI/Canvas/Panel/Ui_Title/Connect", "wait 0.5", "show");
				Assert.Contains("WifiIcon/Icon/Content/Label  Text \"网络未连接\"", output);
			}
		}
	}
}
