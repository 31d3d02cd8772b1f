// Stands in for the maker's device quality manager (QualityManager): picks fonts, extra sounds and
// the screen-size class from the device's quality tier (AndroidQualitySettings).
using zenmetor.Telbeto.Packets;

public static class QualityManager
{
	public enum ScreenSizeType
	{
		Phone,
		Tablet
	}

	public static ScreenSizeType CurrentScreenSizeType = ScreenSizeType.Phone;
	public static bool UseDynamicFont;
	public static bool UseHiResFont;
	public static bool UseExtraSounds;

	public static void SetupQualityCategoryForCurrentDevice()
	{
		AndroidQuality quality = AndroidQualitySettings.Quality;
		UseDynamicFont = true;
		UseHiResFont = quality >= AndroidQuality.High;
		UseExtraSounds = quality >= AndroidQuality.Medium;
	}

	public static string DebugString()
	{
		return "QualityManager: quality " + AndroidQualitySettings.Quality + ", screen " + CurrentScreenSizeType
			+ ", dynamic font " + UseDynamicFont + ", hi-res font " + UseHiResFont + ", extra sounds " + UseExtraSounds;
	}
}
