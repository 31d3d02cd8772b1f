// Stands in for the maker's customer-support plugin wrapper (ACS_Wrapper) and the support SDK's
// notice count (Zenmetor.HelpShift). There is no support service: no notices, nothing is opened.
public class ACS_Wrapper
{
	public static readonly ACS_Wrapper Instance = new ACS_Wrapper();

	public int NotificationCount { get { return 0; } }

	public void SetUserId(string userId)
	{
	}

	public void AddToUserData(string key, string value)
	{
	}

	public void LaunchCustomerSupport()
	{
	}
}

namespace Zenmetor
{
	public static class HelpShift
	{
		public static int NotificationCount { get { return 0; } }
	}
}
