/*
 * Routes lookups to the active translation source; if that source is null, the key itself is
 * returned as the text.
 */
namespace LANTAVAN.Localization
{
	public static class LocalizationMediator
	{
		public static ILocalize Active = new IL2Wrapper();

		public static string Localize(string key)
		{
			if(Active == null) return key;
			return Active.Localize(key);
		}
	}
}
