/*
 * Sets the font size and best-fit limits of the sibling Text once, in Awake, from the entry whose
 * language matches the current one. It falls back to _default when no entry matches, and later
 * language changes do not reapply it.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

namespace LANTAVAN.Localization
{
	[RequireComponent(typeof(Text))]
	public class LocalizeSizeOverride : MonoBehaviour
	{
		[System.Serializable]
		public struct LocSizeData
		{
			public string language;
			public int size;
			public bool bestFit;
			public int minSize;
			public int maxSize;
		}


		private Text _text;
		public LocSizeData _default;
		public LocSizeData[] _overrides;
		
		void Awake()
		{
			// -1 means no match. The first matching entry wins, so later duplicates are ignored.
			int idx = -1;
			string currLang = LocalizationManager.CurrentLanguage;
			for (int i = 0; i < _overrides.Length; i++)
			{
				if (_overrides[i].language == currLang)
				{
					idx = i;
					break;
				}
			}
			
			// For example, with overrides for "French" and "German" and the current language
			// "Spanish", idx stays -1 and _default is used.
			SetTextInfo(idx < 0 ? _default : _overrides[idx]);
		}

		void SetTextInfo(LocSizeData data)
		{
			_text = GetComponent<Text>();
			_text.fontSize = data.size;
			_text.resizeTextForBestFit = data.bestFit;
			_text.resizeTextMinSize = data.minSize;
			_text.resizeTextMaxSize = data.maxSize;
		}
	}
}
