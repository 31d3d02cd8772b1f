// Stands in for the maker's cross-promotion content plugin (Zenmetor.PlayHavenInterface): no
// placement has content, and the badge shows no news.
namespace Zenmetor
{
	public static class PlayHavenInterface
	{
		public static void ContentRequest(string placement)
		{
		}

		public static int GetBadgeNumber()
		{
			return 0;
		}
	}
}
