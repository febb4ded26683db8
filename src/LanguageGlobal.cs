/*
 * Static entry point for changing language: it queries the language list, sets the manager's
 * current language, then raises its own update event.
 */
using I2.Loc;

public static class LanguageGlobal
{
	public delegate void LanguageUpdate();
	public static event LanguageUpdate LanguageUpdatedEvent;
	private static void OnLanguageUpdatedEvent()
	{
		if (LanguageUpdatedEvent != null)
		{
			LanguageUpdatedEvent();
		}
	}

	public static void Refresh()
	{
		LocalizationManager.GetAllLanguages();
	}

	public static void Change(string newLanguage)
	{
		Refresh();
		LocalizationManager.CurrentLanguage = newLanguage;
		
		// Raised after the language is set, so listeners read the new one.
		OnLanguageUpdatedEvent();
	}
}
