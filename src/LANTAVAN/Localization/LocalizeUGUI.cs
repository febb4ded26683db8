/*
 * Writes translations into the sibling Text, cached in Awake so it exists before the base Start
 * sets the text.
 */
using UnityEngine.UI;

namespace LANTAVAN.Localization
{
	[UnityEngine.RequireComponent(typeof(Text))]
	public class LocalizeUGUI : Localize
	{
		private Text _text;

		void Awake()
		{
			_text = GetComponent<Text>();
		}

		protected override void SetText(string text)
		{
			_text.text = text;
		}
	}

}
