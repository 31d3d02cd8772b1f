/*
 * XML-serializable settings and state records, each derived from Serializable<T>: app-wide flags,
 * texts and ad limits, energy settings for the game, and per-reward-type video claim data. Public
 * fields and properties marked XmlAttributeAttribute serialize as attributes, and those marked
 * XmlElement serialize as child elements.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

[XmlTypeAttribute("MiscAppConfig")]
public class MiscAppConfig : Serializable<MiscAppConfig> {

    [XmlAttributeAttribute("TSB16Available")]
	public bool TSB16Available;
		
    [XmlAttributeAttribute("TSB16URL")]
	public string TSB16URL;

    [XmlAttributeAttribute("TSB16Header")]
	public string TSB16Header;
		
    [XmlAttributeAttribute("TSB16Text1")]
	public string TSB16Text1;
		
    [XmlAttributeAttribute("TSB16Text2")]
	public string TSB16Text2;
		
    [XmlAttributeAttribute("TSB16Text3")]
	public string TSB16Text3;

    [XmlAttributeAttribute("TSB16ImageName")]
	public string TSB16ImageName;

    [XmlAttributeAttribute("TSB16DialogPeriodHours")]
	public int TSB16DialogPeriodHours;//show dialog every x hours

	[XmlElement("ZenmetorAnalyticsDisabled")]
	public bool ZenmetorAnalyticsDisabled { get; set; }
	
	[XmlElement("KontagentDisabled")]
	public bool KontagentDisabled { get; set; }

    [XmlAttributeAttribute("FreeGoldEnabled")]
    public bool FreeGoldEnabled { get; set; }

	[XmlAttributeAttribute("VideoAdRewardHC")]
	public int VideoAdRewardHC { get; set; }

	[XmlAttributeAttribute("SpecialtyPacksForceVisible")]
	public bool SpecialtyPacksForceVisible { get; set; }

	[XmlElement("WelcomePackCodeActive")]
	public bool WelcomePackCodeActive { get; set; }

	/// <summary>
	/// Because XmlElement is applied to a list, XmlSerializer writes each entry as a repeated
	/// CVAConfig element directly under the parent, with no wrapping list element.
	/// </summary>
	[XmlElement("CVAConfig")]
	public System.Collections.Generic.List<CVAConfig> CVAConfig;

	[XmlAttributeAttribute("AdInningsPlayed")]
	public int AdInningsPlayed { get; set; }
	
	[XmlAttributeAttribute("AdOverallLogins")]
	public int AdOverallLogins { get; set; }
	
	[XmlAttributeAttribute("AdStartupTimeSec")]
	public int AdStartupTimeSec { get; set; }
	
	[XmlAttributeAttribute("AdBetweenTimeSec")]
	public int AdBetweenTimeSec { get; set; }

	/// <summary>
	/// Returns 0 when the list is null or holds no entry for rewardType; otherwise returns that
	/// entry's IntervalTimeSec in milliseconds, for example 90 seconds gives 90000.
	/// </summary>
	public long GetCVAIntervalTimeMilliSeconds(VideoRewardType rewardType) {
		long intervalMilliSeconds = 0;
		if (CVAConfig != null) {
			// Find returns the first matching entry, so any later entries with the same Type are
			// ignored.
			CVAConfig conf = CVAConfig.Find(conf2 => conf2.Type == rewardType);
			if (conf != null) {
			    // The L suffix keeps the multiplication in long arithmetic, matching the long
			    // return type.
			    intervalMilliSeconds = conf.IntervalTimeSec * 1000L;
			}
		}
		return intervalMilliSeconds;
	}
}

[XmlTypeAttribute("MiscGameConfig")]
public class MiscGameConfig : Serializable<MiscGameConfig> 
{
	[XmlAttributeAttribute("EnergyMax")]
    public int EnergyMax;

	[XmlAttributeAttribute("EnergyTimeSec")]
    public int EnergyTimeSec;

	[XmlAttributeAttribute("EnergyRefillPrice")]
    public int EnergyRefillPrice;

	[XmlAttributeAttribute("ChanceOfHitResultOrOtherSilentGameSave")]
	public int ChanceOfHitResultOrOtherSilentGameSave{ get; set; }
}

[XmlTypeAttribute("CVAData")]
public class CVAData : Serializable<CVAData> {

	[XmlAttributeAttribute("Type")]
	public VideoRewardType Type;

	[XmlAttributeAttribute("LastClaimedTimeSec")]
	public long LastClaimedTimeSec;

	[XmlAttributeAttribute("CVAsWatchedToday")]
	public int CVAsWatchedToday;
}
