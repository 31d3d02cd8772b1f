// Stands in for the maker's iOS advertising-identifier plugin (Zenmetor.Unity.Plugins.iOS.IDFA).
// This machine has no advertising identifier: it answers the all-zero one, as a device that
// limits ad tracking does.
namespace Zenmetor.Unity.Plugins.iOS
{
	public static class IDFA
	{
		public static string GetIDFA()
		{
			return System.Guid.Empty.ToString().ToUpperInvariant();
		}
	}
}
