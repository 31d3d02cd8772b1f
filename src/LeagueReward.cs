using System;
using System.Xml.Serialization;

/// <summary>
/// What a league pays for one final place; a league lists them from first place down.
/// </summary>
[Serializable]
[XmlType("LeagueReward")]
public class LeagueReward : RewardData
{
}
