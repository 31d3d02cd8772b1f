// Stands in for the offerwall SDKs (TrialPay, Zenmetor.Fyber): no offer ever fills, so opening
// one shows nothing and rewards nothing.
public static class TrialPay
{
	public static void OpenOfferwall()
	{
	}
}

namespace Zenmetor
{
	public static class Fyber
	{
		public static void ShowOfferwall()
		{
		}
	}
}
