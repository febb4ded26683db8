/*
 * Fills each child ChefTitleItem from one IllustratedData, giving child i the icon, name, stars
 * and target at index i, all under the data's level.
 */
using UnityEngine;

public class ChefTitleLevelItem : MonoBehaviour
{
	[SerializeField]
	private ChefTitleItem[] _item;

	public void SetInfo(IllustratedData data)
	{
		for(int i=0; i < _item.Length; ++i)
		{
			_item[i].SetInfo(data.Level, data.Icon(i), data.Name(i), data.Star(i), data.CompleterdScores(i));
		}
	}
}
