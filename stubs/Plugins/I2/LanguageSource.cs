// Stand-in for I2 Localization's LanguageSource: a component holding the languages and the terms with their texts.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	public class LanguageSource : MonoBehaviour
	{
		[Serializable]
		public class TermData
		{
			public string Term;
			/// <summary>
			/// One text per entry of Languages, in the same order.
			/// </summary>
			public string[] Translations;
		}

		public List<string> Languages = new List<string>();
		public List<TermData> Terms = new List<TermData>();

		/// <summary>
		/// False when the term is not here. A term without a text for the language gives null.
		/// </summary>
		public bool TryGetTranslation(string term, string language, out string translation)
		{
			translation = null;
			if (Terms == null)
				return false;
			foreach (TermData data in Terms)
			{
				if (data == null || data.Term != term)
					continue;
				int index = Languages == null ? -1 : Languages.IndexOf(language);
				if (index >= 0 && data.Translations != null && index < data.Translations.Length)
					translation = data.Translations[index];
				return true;
			}
			return false;
		}
	}
}
