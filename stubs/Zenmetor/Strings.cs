// Stands in for the maker's localisation library (Zenmetor.Localization.Strings). The game's keys
// are the English text itself and no string tables are shipped, so GetString gives the key back.
namespace Zenmetor.Localization
{
	public static class Strings
	{
		/// <summary>The current locale; English, the only language the keys hold.</summary>
		public static string Locale = "en";

		public static string GetString(string key)
		{
			return key;
		}
	}
}
