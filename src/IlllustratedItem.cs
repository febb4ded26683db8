/*
 * Shows one illustrated entry: a scrolling localized description, the target score text, name,
 * icon and stars. When shown after a win, it adds a stamp if the session score met the target.
 */
using UnityEngine;
using UnityEngine.UI;
using LANTAVAN.AssetLibrary;
using LANTAVAN.Localization;
using LANTAVAN.Server;

public class IlllustratedItem : MonoBehaviour 
{
	[SerializeField]
	private UiScroller _scroller;
	[SerializeField]
	private IlllustratedDescSlide _slide;

	[SerializeField]
	private Text _scoreDesc;
	[SerializeField]
	private Image _stamp;
	[SerializeField]
	private Text _name;
	[SerializeField]
	private Image _icon;

	[SerializeField]
	private Image[] _stars;

	public void SetInfo(string name, string desc, string icon, int score, int stars, bool showWin)
	{
		_scroller.ClearSlides();
		IlllustratedDescSlide slide = _scroller.SpawnSlide<IlllustratedDescSlide>(_slide);
		slide.gameObject.name = "item";
		slide.SetInfo(LocalizationMediator.Localize(desc));

		_scoreDesc.text = string.Format(LocalizationMediator.Localize("illustratedDesc"), score.ToString());

		// Without showWin, the stars stay white and no stamp shows. With it, completion means the
		// session score reached the target, and unmet targets turn the stars gray.
		bool complete = true;
		if(showWin)
		{
			complete = SessionAssistant.main.score >= score;
			_stamp.gameObject.SetActive(complete);
		}
		else
		{
			_stamp.gameObject.SetActive(false);
		}
		_name.text = LocalizationMediator.Localize(name);
		_icon.sprite = AssetLibraryAssistant.Load<Sprite>(icon);

		// Loops over the stars argument, so it must not exceed the length of the _stars array.
		for(int i=0; i < stars; ++i)
        {
			_stars[i].gameObject.SetActive(true);
			_stars[i].color = complete ? Color.white : Color.gray;
        }
	}
}
