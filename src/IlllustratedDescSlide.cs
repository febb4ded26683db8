/*
 * Scroller slide that displays one description string that is already localized.
 */
using UnityEngine;
using UnityEngine.UI;

public class IlllustratedDescSlide : UiToggleSlide
{
	[SerializeField]
	private Text _desc;

	public void SetInfo(string str)
	{
		_desc.text = str;
	}
}
