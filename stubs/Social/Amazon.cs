// Stands in for the maker's social plugin's Amazon game services (Zenmetor.Plugins.ASocial.Amazon).
// Nobody is signed in.
namespace Zenmetor.Plugins.ASocial
{
	public static class Amazon
	{
		public static bool IsSignedIn()
		{
			return false;
		}
	}
}
