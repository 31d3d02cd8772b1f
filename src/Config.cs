/*
 * Central set of values for app identifiers, service credentials, ad zone IDs and remote content
 * locations. The remote file URLs are rebuilt on every read from ConfigurationFolder and
 * VersionNumber, and most of them get a seconds-since-epoch query so request URLs change over
 * time. The ad zone property picks a phone or tablet ID from the current screen size type. The
 * class derives from MonoBehaviour but holds only static and constant members.
 */
using UnityEngine;

public class Config : MonoBehaviour {
   	/// <summary>
   	/// Static string fields like these can be reassigned at runtime. Const members are substituted
   	/// into calling code at compile time, so changing a const needs every user recompiled.
   	/// </summary>
   	public static string AppStoreID = "com.zenmetor.baseball15";
	public static string GameID = "com.zenmetor.base15-ios";
	
	// URL Schemes and Deep Linking
	public const string DeepLinkURLScheme = "fbYOUR_FACEBOOK_APP_ID";
	
	// Platform & Analytics
	public const string URBANAIRSHIP_KEY = "YOUR_URBANAIRSHIP_KEY";
	public const string URBANAIRSHIP_SECRET = "YOUR_URBANAIRSHIP_SECRET";
	
	public const string FlurryAdSpaceName = "Tap Sports Baseball 2015 (iOS) Currency Reward";
	public const string FlurryAPIKey = "YOUR_FLURRY_API_KEY";
	public const string FlurrySecretKey = "YOUR_FLURRY_SECRET_KEY";

	public const string ZenmetorAnalyticAppName = "YOUR_ANALYTICS_APP_NAME";
	public const string ZenmetorAnalyticEnv = "PROD";
	public const string ZenmetorAnalyticStream = "YOUR_ANALYTICS_STREAM";
	
	// Geolocation
	public const string GeolocationHost = "http://geo.example:8025/geoservice/v1/getlocation";
	
	// Fyber
	public const string FyberAppID = "YOUR_FYBER_APP_ID";
	public const string FyberSecurityToken = "YOUR_FYBER_SECURITY_TOKEN";
	
	// Kontagent
	public static string KontagentProjectKeyIOS = "YOUR_KONTAGENT_IOS_KEY";
	public static string KontagentProjectKeyAndroid = "YOUR_KONTAGENT_ANDROID_KEY";
	
	// Facebook
	public const string FacebookAppId = "YOUR_FACEBOOK_APP_ID";
	public const string FacebookAppSecret = "YOUR_FACEBOOK_APP_SECRET";
	
	// Playhaven
	public const string PlayHavenToken = "YOUR_PLAYHAVEN_TOKEN";
	public const string PlayHavenSecret = "YOUR_PLAYHAVEN_SECRET";

	// TrialPay	
	public const string TrialPayIntegrationCode = "YOUR_TRIALPAY_INTEGRATION_CODE";
	public const string TrialPayNotificationKey = "YOUR_TRIALPAY_NOTIFICATION_KEY";
	public const string TrialPayTouchPointName = "Baseball (iOS)";
	
	// AdX
	public const string AdXClientID = "YOUR_ADX_CLIENT_ID";
	public const string AdXiOSURLSchemeReferrerID = "YOUR_ADX_REFERRER_ID";
	public const string AdXAppleID = "YOUR_APPLE_APP_ID";
	
	// Adjust
	public const string AdjustAppToken = "YOUR_ADJUST_APP_TOKEN";
	public const string AdjustTutorialCompleteEventToken = "YOUR_ADJUST_TUTORIAL_EVENT_TOKEN";
	public const string AdjustPurchaseEventToken = "YOUR_ADJUST_PURCHASE_EVENT_TOKEN";
	
	// ChartBoost
	public const string ChartboostAppId = "YOUR_CHARTBOOST_APP_ID";
	public const string ChartboostAppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";

	// AdColony
	public const string AdColonyAppID = "YOUR_ADCOLONY_APP_ID";
	public const string AdColonySecretKey = "YOUR_ADCOLONY_SECRET_KEY";
	public const string AdColonyMoreAppsZoneID = "YOUR_ADCOLONY_MORE_APPS_ZONE_ID";
	public const string AdColonyInterstitialZoneID = "YOUR_ADCOLONY_INTERSTITIAL_ZONE_ID";
	public const string AdColonyFreeGoldZoneID = "YOUR_ADCOLONY_FREE_GOLD_ZONE_ID"; 
	/// <summary>
	/// The tournament, prime and energy boosts each use their own zone ID.
	/// </summary>
	public const string AdColonyTournamentZoneID = "boost_tournament";
	public const string AdColonyPrimeZoneID = "boost_prime";
	public const string AdColonyEnergyZoneID = "boost_energy";
	
	// Helpshift Multi-Language Support Credentials
	public const string HelpShiftAPIKey = "YOUR_HELPSHIFT_API_KEY";
	public const string HelpShiftDomain = "studio.helpshift.example";
	public const string HelpShiftAppID = "YOUR_HELPSHIFT_APP_ID";
	
	/// <summary>
	/// Forms part of every versioned remote path, so changing it points the status, forced-update
	/// and bundle requests at a different server folder.
	/// </summary>
	public static string VersionNumber = "1.4.1";

	// Remote status files
	public static string ConfigurationFolder = "http://content.example/studio/baseball15/android/prd/";
	
	public static string TelbetoStatusURL {
		get {
			// Rebuilt on each read. The nocache value changes once per second, so two reads within
			// the same second give the same URL.
			return ConfigurationFolder + VersionNumber + "/TelbetoStatus.xml?nocache="+Utils.SecondsSinceEpoch();
		}
	}
	
	public static string GameStatusURL {
		get {
			return ConfigurationFolder + VersionNumber + "/GameStatus.xml?nocache="+Utils.SecondsSinceEpoch();
		}
	}
	
	public static string[] AssetBundlesURLs {
		get {
			// A one-element array that lists only the configs version file.
			return new string[] {ConfigurationFolder + VersionNumber + "/AssetBundles/configs.version?nocache=" + Utils.SecondsSinceEpoch()};
		}
	}
	
	public static string ForcedUpdateSettingsURL {
		get {
			// Built the same way as the status URLs: version folder plus a per-second nocache
			// query.
			return ConfigurationFolder + VersionNumber + "/ForcedUpdate.xml?nocache="+Utils.SecondsSinceEpoch();
		}
	}
	
	public static string PlayerPhotosURL {
		get {
			// Player photos sit directly under ConfigurationFolder, with no version segment and no
			// cache-busting query, so every version uses the same path.
			return ConfigurationFolder + "players/";
		}
	}
	
	// MoPub
	public const string MoPubAppID = "YOUR_MOPUB_APP_ID";
	public const string MoPubPhoneZoneID = "YOUR_MOPUB_PHONE_ZONE_ID";
	public const string MoPubTabletZoneID = "YOUR_MOPUB_TABLET_ZONE_ID";
	
	public static string MoPubZoneID
	{
		get
		{
			// Every screen size type other than Phone, including tablets, gets the tablet zone ID.
			if(QualityManager.CurrentScreenSizeType == QualityManager.ScreenSizeType.Phone)
			{
				return MoPubPhoneZoneID;
			}
			
			return MoPubTabletZoneID;
		}
	}
	
	// AdMob
	public const string AdMobPhoneID = "YOUR_ADMOB_PHONE_ID";
	public const string AdMobTabletID = "YOUR_ADMOB_TABLET_ID";
	
	// InMobi
	public const string InMobiPropertyID = "YOUR_INMOBI_PROPERTY_ID";

	//About us
	public const string RATE_ME_URL = "https://play.google.com/store/apps/details?id=com.zenmetor.baseball15";
}
