/*
 * One entry in the question-type dropdown: SetInfo stores its index, label and callback, and
 * TabSelect passes the index back, here to SubmitQuestionControl.RefreshQuest.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SubmitQuestionSlide : UiToggleSlide
{
	[SerializeField]
	private Text _text;
	private int _selectIndex;
	private Action<int> _callback;
	
	public void SetInfo(int index, string str, Action<int> callback)
	{
		_selectIndex = index;
		_text.text = str;
		_callback = callback;
	}
	
	public void TabSelect()
	{
		if(_callback != null)
			_callback(_selectIndex);
	}
}
