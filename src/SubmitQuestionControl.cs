/*
 * Drives a feedback form. On open it fills device, network and user fields. A question-type
 * dropdown, built from scroller slides, lets the player choose a type. An upload button asks the
 * Android activity to take a photo, and submit sends every field to SubmitQuestionAssistant. The
 * dropdown opens and closes by moving the scroller between two fixed heights. Choosing a slide
 * calls RefreshQuest, which collapses the list. Submit results come back as short-delay popups.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LANTAVAN.Server;
using SocialModule;
using UserInterface.System;

public class SubmitQuestionControl : AnimatedPopupControl
{	
	[SerializeField]
	private Text _phoneType;
	[SerializeField]
	private Text _netType;
	[SerializeField]
	private Text _model;
	[SerializeField]
	private Text _os;
	[SerializeField]
	private Text _userId;
	[SerializeField]
	private Text _questType;
	[SerializeField]
	private InputField _descInput;
	[SerializeField]
	private UiScroller _scroller;
	[SerializeField]
	private SubmitQuestionSlide _slide;
	/// <summary>
	/// Splitting on the comma gives two question types; index 0 is the default.
	/// </summary>
	private string[] _questTypes = "BUG反馈,意见建议".Split(',');
	private List<string> _images = new List<string>();
	private Vector3 _showPos;
	private Vector3 _hidePos;
	private bool _showSlide;
	
	public override void BeginPopup()
	{
    	base.BeginPopup();
		
		// The open and closed positions keep the scroller's current x and z and change only y:
		// -215 when shown, -810 when hidden.
		_showPos = new Vector3(_scroller.transform.localPosition.x, -215f, _scroller.transform.localPosition.z);
		_hidePos = new Vector3(_scroller.transform.localPosition.x, -810f, _scroller.transform.localPosition.z);
		
		RefreshInfo();
	}
	
	private void RefreshInfo()
	{
		_phoneType.text = "Android";
		_netType.text = UserLogAssistant.NetType;
		_model.text = SystemInfo.deviceModel;
		_os.text = SystemInfo.operatingSystem;
		_userId.text = SocialMediator.PrimaryNetwork.UserId;
		_questType.text = _questTypes[0];
		_descInput.text = string.Empty;
	}
	
	/// <summary>
	/// Handed to each slide as its callback; the index is always that slide's own loop index, so it
	/// stays within _questTypes.
	/// </summary>
	private void RefreshQuest(int index)
	{
		_questType.text = _questTypes[index];
		
		_scroller.ClearSlides();
		_showSlide = false;
		_scroller.transform.localPosition = _hidePos;
	}
	
	/// <summary>
	/// Toggles the dropdown. An open list is cleared and hidden; a closed one is moved into view
	/// and refilled, so slides never pile up across toggles.
	/// </summary>
	public void TabDown()
	{
		if(_showSlide)
		{
			_scroller.ClearSlides();
			_showSlide = false;
			_scroller.transform.localPosition = _hidePos;
		}
		else
		{
			_showSlide = true;
			_scroller.transform.localPosition = _showPos;
			
			for(int i=0; i<_questTypes.Length; ++i)
			{
				SubmitQuestionSlide slide = _scroller.SpawnSlide<SubmitQuestionSlide>(_slide);
				slide.SetInfo(i, _questTypes[i], RefreshQuest);
			}
		}
	}
	
	public void TabUpload()
	{
		// Call Capture.
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			// Calls a method named TakePhoto on the current Android activity with the single
			// string argument "takeSave"; this works only on an Android player.
			jo.Call("TakePhoto", new object[]{"takeSave"});
		}
	}
	
	public void TabSubmit()
	{
		// CheckInput
		if(string.IsNullOrEmpty(_descInput.text))
		{
			// An empty description stops the submit and shows a short-delay notice instead.
			PopupMachine.Spawn(new GenericPopup("userInfoTip", "请填写问题或者建议", CloseTrigger.ShortDelay), true);
			return;
		}
		
		// Submit
		SubmitQuestionAssistant.Save(_images, _phoneType.text, _netType.text, _model.text, _os.text, _userId.text, _questType.text, _descInput.text, SaveCallBack);
	}
	
	/// <summary>
	/// Shows a short-delay popup either way; on failure the error text is appended to the message.
	/// </summary>
	private void SaveCallBack(bool isSuccessful, string error)
	{
		if(isSuccessful == true)
		{
			PopupMachine.Spawn(new GenericPopup("userInfoTip", "提交成功，感谢您的支持！", CloseTrigger.ShortDelay), true);
		}
		else
		{
			PopupMachine.Spawn(new GenericPopup("userInfoTip", "提交失败：" + error, CloseTrigger.ShortDelay), true);
		}
	}
}
