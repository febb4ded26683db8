/*
 * Defines a swappable translation source with a language-change event. The I2-backed
 * implementation sends lookups to ScriptLocalization.Get and relays the manager's localize event.
 */
using System;
using I2.Loc;

namespace LANTAVAN.Localization
{
	public partial interface ILocalize
	{
	}

	public class IL2Wrapper : ILocalize
	{
		public event Action OnLanguageChanged;

		public IL2Wrapper()
		{
			LocalizationManager.OnLocalizeEvent += LanguageChanged;
		}

		public string Localize(string key)
		{
			return ScriptLocalization.Get(key);
		}

		void LanguageChanged()
		{
			// The null check skips raising the event when nobody is listening.
			if(OnLanguageChanged != null)
				OnLanguageChanged();
		}
	}
}
