// Stands in for the maker's Android notification manager (zenmetor.ANotificationManager): whether
// local notifications are enabled, as set on ANM_Wrapper.
namespace zenmetor
{
	public static class ANotificationManager
	{
		public static bool IsEnabled()
		{
			return ANM_Wrapper.Instance.Enable;
		}
	}
}
