using System;
using System.Xml.Serialization;

/// <summary>
/// Which RewardPayoffTable (by MappingID) pays an ordinary game's prize, per match type and
/// division rank (rank 0 also serves any division without its own entry).
/// </summary>
[Serializable]
[XmlType("EndOfGameRewardPayoffMappings")]
public class EndOfGameRewardPayoffMappings : Serializable<EndOfGameRewardPayoffMappings>
{
    [XmlElement("EndOfGameRewardPayoffMapping")]
    public EndOfGameRewardPayoffMapping[] Items;
}

/// <summary>
/// The tables for a win and a loss, and, on playoff mappings, for the three division championship
/// prizes.
/// </summary>
[Serializable]
[XmlType("EndOfGameRewardPayoffMapping")]
public class EndOfGameRewardPayoffMapping
{
    [XmlAttribute("MatchType")]
    public MatchType MatchType { get; set; }

    [XmlAttribute("DivisionRank")]
    public int DivisionRank { get; set; }

    [XmlAttribute("WinMapping")]
    public int WinMapping { get; set; }

    [XmlAttribute("LossMapping")]
    public int LossMapping { get; set; }

    [XmlAttribute("ChampionshipMapping1")]
    public int ChampionshipMapping1 { get; set; }

    [XmlAttribute("ChampionshipMapping2")]
    public int ChampionshipMapping2 { get; set; }

    [XmlAttribute("ChampionshipMapping3")]
    public int ChampionshipMapping3 { get; set; }
}
