/*
 * Shortcut for looking up translated strings. The one- and two-argument Get overloads fill in
 * defaults (no RTL fix, line length 0) and pass everything to the three-argument form, which is
 * the only one that calls LocalizationManager.GetTermTranslation.
 */
using I2.Loc;
using LANTAVAN.Localization;

namespace I2.Loc
{
	/// <summary>
	/// I2 Localization calls are way too verbose, this wrapper helps clean things up a bit
	/// </summary>
	public static class ScriptLocalization
	{
		/// <summary>
		/// Get a Translation for a particular term (Key)
		/// Example:
		/// dfMessage.text=ScriptLocalization.Get("Hello"); // "Hola" if Language is Spanish.
		/// </summary>
		public static string Get(string Term)
		{
			return Get(Term, false, 0);
		}

		/// <summary>
		/// Get a Translation for a particular term (Key).
		/// Parameters:
		/// "FixForRTL" Indicates that it should fix the string if the language is Arabic, Hebrew or Farsi
		/// </summary>
		public static string Get(string Term, bool FixForRTL)
		{
			return Get(Term, FixForRTL, 0);
		}

		/// <summary>
		/// Get a Translation for a particular term (Key).
		/// Parameters:
		/// "FixForRTL" Indicates that it should fix the string if the language is Arabic, Hebrew or Farsi
		/// "maxLineLengthForRTL" Is the maximum numbers of characters for line in the string.
		/// </summary>
		public static string Get(string Term, bool FixForRTL, int maxLineLengthForRTL)
		{
			// Whatever the manager returns for a term, including one it does not know, is returned
			// unchanged.
			return LocalizationManager.GetTermTranslation(Term, FixForRTL, maxLineLengthForRTL);
		}
	}
}
