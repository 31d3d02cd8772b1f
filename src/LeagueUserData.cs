using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One member of a league as stored on the league's server group (one XML attribute per user):
/// the team's look, the entry fee paid, whether the reward was collected, and the results of the
/// user's home games.
/// </summary>
[Serializable]
[XmlType("LeagueUserData")]
public class LeagueUserData : Serializable<LeagueUserData>
{
	public LeagueUserData() {
		LeagueGameProgressionDataList = new List<LeagueGameProgressionData>();
	}

	[XmlAttribute("ID")]
	public string ID { get; set; }

	[XmlAttribute("Name")]
	public string Name { get; set; }

	[XmlAttribute("PrimaryDarkColor")]
	public string PrimaryDarkColor { get; set; }

	[XmlAttribute("PrimaryLightColor")]
	public string PrimaryLightColor { get; set; }

	/// <summary>
	/// The fee paid on joining, in CurrencyTypeEntry; refunded on withdrawal.
	/// </summary>
	[XmlAttribute("EntryFeeAmount")]
	public int EntryFeeAmount { get; set; }

	[XmlAttribute("CurrencyTypeEntry")]
	public ECurrencyType CurrencyTypeEntry { get; set; }

	[XmlAttribute("RewardCollected")]
	public bool RewardCollected { get; set; }

	[XmlAttribute("JoinedLeagueTime")]
	public DateTime JoinedLeagueTime { get; set; }

	[XmlAttribute("LastUpdateTime")]
	public DateTime LastUpdateTime { get; set; }

	[XmlElement("LeagueGameProgressionData")]
	public List<LeagueGameProgressionData> LeagueGameProgressionDataList { get; set; }
}
