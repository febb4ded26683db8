/*
 * Drives offline host runs through the Options popup to check the profile and credits popups. Each
 * test's steps go after a shared opening that dismisses a tip and opens Options. Each test asserts
 * on the text its "show" steps print.
 */
using Xunit;

namespace Game.Tests
{
	/// <summary>The profile and credits popups that Options opens, offline.</summary>
	public class ProfileTests
	{
		static readonly string[] OpenOptions =
			{ "wait 30", "tap UI/Canvas/Popup/Ui_Tip40/NoThanks", "wait 2", "tap UI/Canvas/Panel/Ui_Title/Options", "wait 2" };
		const string Profile = "UI/Canvas/Popup/UI_UserInfo/Panel/";

		static string[] Then(params string[] more)
		{
			// A new array with the shared steps first, so OpenOptions itself is never changed.
			var all = new string[OpenOptions.Length + more.Length];
			OpenOptions.CopyTo(all, 0);
			more.CopyTo(all, OpenOptions.Length);
			return all;
		}

		[Fact]
		public void ProfileEditIsSavedAndKeptAndAnEmptyNameRefused()
		{
			using (var run = new HostRun())
			{
				var first = run.Play(true, Then("tap UI/Canvas/Popup/Ui_Options/Panel/UserInfo", "tap UI/Canvas/Popup/Ui_Options/Panel/Close",
					"wait 3", "tap " + Profile + "Gender", "type " + Profile + "Name 小厨神", "wait 1", "show", "tap " + Profile + "Save", "wait 2", "show"));
				Assert.Contains("Panel/Gender/Value  Text \"男\"", first);
				Assert.Contains("Panel/Body  Text \"保存成功！\"", first);

				// A second run on the same data must show the saved gender and name, and a Name
				// typed with no text empties the field before Save.
				var second = run.Play(true, Then("tap UI/Canvas/Popup/Ui_Options/Panel/UserInfo", "tap UI/Canvas/Popup/Ui_Options/Panel/Close",
					"wait 3", "show", "type " + Profile + "Name", "tap " + Profile + "Save", "wait 2", "show"));
				Assert.Contains("Panel/Gender/Value  Text \"男\"", second);
				Assert.Contains("Panel/Name  InputField \"小厨神\"", second);
				// Only the last "show", after the save with the empty name, must carry the refusal
				// text.
				Assert.Contains("Panel/Body  Text \"请输入昵称！\"", second.Substring(second.LastIndexOf("> show")));
			}
		}

		[Fact]
		public void CreditsOpenAndClose()
		{
			using (var run = new HostRun())
			{
				var output = run.Play(true, Then("tap UI/Canvas/Popup/Ui_Options/Panel/Credits", "tap UI/Canvas/Popup/Ui_Options/Panel/Close",
					"wait 3", "show", "tap UI/Canvas/Popup/UI_Credits/Panel/Close", "wait 3", "show"));
				Assert.Contains("popups: CreditsPopup", output);
				// "popups: none" must appear after the credits listing, so the close took effect.
				Assert.Contains("popups: none", output.Substring(output.IndexOf("popups: CreditsPopup")));
			}
		}
	}
}
