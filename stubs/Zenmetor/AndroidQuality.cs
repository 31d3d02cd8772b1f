// Stands in for the maker's Android device-quality tiers (AndroidQuality, AndroidQualitySettings):
// the quality tier of this device, which a debug screen may override. Tier is the tier number of a
// quality (an extension property, so that it reads as a member of the enum wherever it is used).
namespace zenmetor.Telbeto.Packets
{
	public enum AndroidQuality
	{
		Low = 1,
		Medium = 2,
		High = 3
	}
}

public static class AndroidQualityTier
{
	extension(zenmetor.Telbeto.Packets.AndroidQuality quality)
	{
		public int Tier
		{
			get { return (int)quality; }
		}
	}
}

public static class AndroidQualitySettings
{
	/// <summary>This machine counts as a high-end device until overridden.</summary>
	public static zenmetor.Telbeto.Packets.AndroidQuality Quality = zenmetor.Telbeto.Packets.AndroidQuality.High;

	public static void OverrideQualitySetting(int tier)
	{
		Quality = (zenmetor.Telbeto.Packets.AndroidQuality)tier;
	}
}
