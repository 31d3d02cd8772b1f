using System;
using System.Xml.Serialization;

/// <summary>
/// Rewards for the places MinPlace to MaxPlace (inclusive) of one leaderboard and scope. With
/// Percentile set the range is in percent of all entries instead of places.
/// </summary>
[Serializable]
[XmlType("LeaderboardReward")]
public class LeaderboardReward
{
    [XmlAttribute("LeaderboardType")]
    public ELeaderboardType LeaderboardType { get; set; }

    [XmlAttribute("LeaderboardScope")]
    public ELeaderboardScope LeaderboardScope { get; set; }

    [XmlAttribute("MinPlace")]
    public long MinPlace { get; set; }

    [XmlAttribute("MaxPlace")]
    public long MaxPlace { get; set; }

    [XmlAttribute("Percentile")]
    public bool Percentile { get; set; }

    [XmlElement("RewardData")]
    public RewardData[] Items;
}
