/*
 * Fills a patron progress bar once on start: the x of PatronQueue.LevelPair is shown through a
 * localized format string, and its y becomes the bar's horizontal anchorMax, which stretches the
 * bar across that fraction of its parent.
 */
using UnityEngine;
using UnityEngine.UI;
using Mediators;
using LANTAVAN.Localization;

public class LineDisplayBar : MonoBehaviour
{
	[SerializeField]
	private Text _patronAmountText;
	[SerializeField]
	private RectTransform _patronBar;
	[SerializeField]
	private GameObject _celebIcon;

	private void Start()
	{
		SetPatronBar(PatronQueue.LevelPair);
		// The icon is optional and shows only while a celebrity is visiting.
		if (_celebIcon != null)
		{
			_celebIcon.SetActive(CelebrityHandler.VisitingCelebrity != null);
		}
	}

	private void SetPatronBar(Vector2 level)
	{
		_patronAmountText.text = string.Format(LocalizationMediator.Localize("startLevelLevel"), level.x);
		_patronBar.anchorMax = new Vector2(level.y, _patronBar.anchorMax.y);
	}
}
