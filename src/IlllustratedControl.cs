/*
 * Fills the illustrated popup's items from AchievementManager.CurrentIllustratedData, passing the
 * popup's ShowWin flag so each item can stamp the targets the session score reached.
 */
using UnityEngine;

public class IlllustratedControl : AnimatedPopupControl 
{
	[SerializeField]
	private IlllustratedItem[] _items;

	public override void BeginPopup()
	{
		base.BeginPopup();

		// When the current level is not an illustrated level, the whole control is deactivated and
		// nothing is filled.
		if(!AchievementManager.IsIllustratedLevel)
		{
			gameObject.SetActive(false);
			return;
		}

		IlllustratedPopup popup = GetPopup<IlllustratedPopup>();
		if(popup == null)
		{
			return;
		}

		IllustratedData data = AchievementManager.CurrentIllustratedData;
		for(int i=0; i < _items.Length; ++i)
		{
			_items[i].gameObject.SetActive(true);
			_items[i].SetInfo(data.Name(i), data.Desc(i), data.Icon(i), data.CompleterdScores(i), data.Star(i), popup.ShowWin);
		}
	}
}
