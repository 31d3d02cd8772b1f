// Stands in for the maker's ads plugin wrapper (AAds_Wrapper: video ads, offerwall, gifting,
// placement ads). No ad ever fills: nothing is shown and nothing is rewarded.
public class AAds_Wrapper
{
	public static readonly AAds_Wrapper Instance = new AAds_Wrapper();

	public bool IsGiftingSupported { get { return false; } }

	public void LaunchGifting()
	{
	}

	public void LaunchOfferwall()
	{
	}

	public void LaunchVideo(string zoneId)
	{
	}

	public void ShowPlacementAd(string placement)
	{
	}
}
