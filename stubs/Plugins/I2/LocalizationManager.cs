// Stand-in for I2 Localization's LocalizationManager: the current language, the registered language sources and term lookup.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	public delegate void OnLocalizeCallback();

	public static class LocalizationManager
	{
		public static List<LanguageSource> Sources = new List<LanguageSource>();

		public static event OnLocalizeCallback OnLocalizeEvent;

		private static string mCurrentLanguage;

		/// <summary>
		/// Defaults to the first language of the sources. Setting a language no source holds keeps the
		/// current one; setting a known one raises OnLocalizeEvent.
		/// </summary>
		public static string CurrentLanguage
		{
			get
			{
				UpdateSources();
				if (string.IsNullOrEmpty(mCurrentLanguage))
				{
					List<string> languages = GetAllLanguages();
					if (languages.Count > 0)
						mCurrentLanguage = languages[0];
				}
				return mCurrentLanguage;
			}
			set
			{
				string language = FindLanguage(value, true);
				if (language == null)
				{
					Debug.LogWarning("Localization: unknown language " + value);
					return;
				}
				mCurrentLanguage = language;
				if (OnLocalizeEvent != null)
					OnLocalizeEvent();
			}
		}

		/// <summary>
		/// With no source registered, the Resources prefab "Localization" and its LanguageSource is registered.
		/// </summary>
		private static void UpdateSources()
		{
			if (Sources == null)
				Sources = new List<LanguageSource>();
			if (Sources.Count > 0)
				return;
			GameObject prefab = Resources.Load<GameObject>("Localization");
			if (prefab != null)
				AddSource(prefab.GetComponent<LanguageSource>());
		}

		public static void AddSource(LanguageSource source)
		{
			if (Sources == null)
				Sources = new List<LanguageSource>();
			if (source != null && !Sources.Contains(source))
				Sources.Add(source);
		}

		public static List<string> GetAllLanguages()
		{
			UpdateSources();
			List<string> languages = new List<string>();
			foreach (LanguageSource source in Sources)
			{
				if (source == null || source.Languages == null)
					continue;
				foreach (string language in source.Languages)
					if (!languages.Contains(language))
						languages.Add(language);
			}
			return languages;
		}

		public static bool HasLanguage(string language, bool allowDiscartingRegion = true, bool initialize = true)
		{
			if (initialize)
				UpdateSources();
			return FindLanguage(language, allowDiscartingRegion) != null;
		}

		/// <summary>
		/// The known language named exactly, else (when allowed) the first whose name without its
		/// "(region)" part matches, e.g. "Chinese" finds "Chinese(Simplified)". Null when none.
		/// </summary>
		private static string FindLanguage(string language, bool allowDiscartingRegion)
		{
			if (string.IsNullOrEmpty(language))
				return null;
			List<string> languages = GetAllLanguages();
			if (languages.Contains(language))
				return language;
			if (!allowDiscartingRegion)
				return null;
			string baseName = WithoutRegion(language);
			foreach (string known in languages)
				if (WithoutRegion(known) == baseName)
					return known;
			return null;
		}

		private static string WithoutRegion(string language)
		{
			int index = language.IndexOf('(');
			return (index < 0 ? language : language.Substring(0, index)).Trim();
		}

		/// <summary>
		/// The term's text in the current language from the first source that holds it; null when no
		/// source holds the term. The sources hold no right-to-left language, so the RTL arguments change nothing.
		/// </summary>
		public static string GetTermTranslation(string term, bool fixForRTL = true, int maxLineLengthForRTL = 0)
		{
			if (string.IsNullOrEmpty(term))
				return null;
			string language = CurrentLanguage;
			foreach (LanguageSource source in Sources)
			{
				if (source == null)
					continue;
				string translation;
				if (source.TryGetTranslation(term, language, out translation))
					return translation;
			}
			return null;
		}
	}
}
