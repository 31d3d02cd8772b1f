// Stands in for the interstitial ads SDK's interfaces (Zenmetor.MoPub). The game holds no IMoPub
// (its field stays null), so no interstitial is ever requested or shown.
using System;

namespace Zenmetor.MoPub
{
	public interface IMoPub
	{
		IMoPubInterstitialPrefetch RequestInterstitialAd(string zoneId, string placement, Action<IMoPubInterstitialPrefetch> onPrefetched);
	}

	public interface IMoPubInterstitialPrefetch
	{
		bool isFinished { get; }
		/// <summary>The fetched ad, null when none filled.</summary>
		IMoPubInterstitial result { get; }
	}

	public interface IMoPubInterstitial
	{
		void Show(Action<IMoPubInterstitialShow> onFinished);
	}

	/// <summary>Handed to the game when a shown interstitial is closed.</summary>
	public interface IMoPubInterstitialShow
	{
	}
}
