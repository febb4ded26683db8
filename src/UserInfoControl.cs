using LANTAVAN.Server;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.System;

/// <summary>
/// Edits the profile through UserInfoAssistant. Gender and constellation step through their
/// localized lists; a name holding an illegal word, an empty name or an age that is not a number
/// is refused with a short tip, and anything else is saved and the popup closes.
/// </summary>
public class UserInfoControl : AnimatedPopupControl
{
	#region Attributes

	[SerializeField] private InputField _nameInput;
	[SerializeField] private InputField _ageInput;
	[SerializeField] private Text _genderText;
	[SerializeField] private Text _constellationText;

	private int _genderIndex;
	private int _constellationIndex;

	#endregion

	#region Methods

	public override void BeginPopup()
	{
		base.BeginPopup();

		_nameInput.text = UserInfoAssistant.UserName;
		_ageInput.text = UserInfoAssistant.Age > 0 ? UserInfoAssistant.Age.ToString() : string.Empty;
		_genderIndex = Mathf.Max(0, UserInfoAssistant.GenderList.IndexOf(UserInfoAssistant.Gender));
		_constellationIndex = Mathf.Max(0, UserInfoAssistant.ConstellationList.IndexOf(UserInfoAssistant.Constellation));
		ShowChoices();
	}

	private void ShowChoices()
	{
		_genderText.text = UserInfoAssistant.GetGender(_genderIndex);
		_constellationText.text = UserInfoAssistant.GetConstellation(_constellationIndex);
	}

	public void TapGender()
	{
		_genderIndex = (_genderIndex + 1) % Mathf.Max(1, UserInfoAssistant.GenderList.Count);
		ShowChoices();
	}

	public void TapConstellation()
	{
		_constellationIndex = (_constellationIndex + 1) % Mathf.Max(1, UserInfoAssistant.ConstellationList.Count);
		ShowChoices();
	}

	public void TapRandomName()
	{
		_nameInput.text = UserInfoAssistant.GetRandomName;
	}

	public void TapSave()
	{
		string userName = _nameInput.text == null ? string.Empty : _nameInput.text.Trim();
		int age = 0;
		if (string.IsNullOrEmpty(userName))
		{
			Tip("请输入昵称！");
			return;
		}
		if (UserInfoAssistant.IsIllegal(userName))
		{
			Tip("昵称含有非法字词，请重新输入！");
			return;
		}
		if (!string.IsNullOrEmpty(_ageInput.text) && (!int.TryParse(_ageInput.text.Trim(), out age) || age < 0 || age > 150))
		{
			Tip("请输入正确的年龄！");
			return;
		}

		UserInfoAssistant.UpdateInfo(userName, UserInfoAssistant.GetGender(_genderIndex), UserInfoAssistant.GetConstellation(_constellationIndex), age);
		Tip("保存成功！");
		Close();
	}

	public void TapClose()
	{
		Close();
	}

	private static void Tip(string body)
	{
		PopupMachine.Spawn(new GenericPopup("userInfoTip", body, GenericPopup.CloseTrigger.ShortDelay), true);
	}

	#endregion
}
