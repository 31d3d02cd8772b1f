using System;
using System.Xml.Serialization;

/// <summary>
/// A league type users can join: TotalUsers players, each playing everyone home and away, within
/// the time limit (TimeLimitInHours, or TimeLimitInDays when the hours are 0). Rewards[0] is
/// first place's.
/// </summary>
[Serializable]
[XmlType("LeagueConfig")]
public class LeagueConfig
{
    [XmlAttribute("ID")]
    public string ID { get; set; }

    /// <summary>
    /// Localization key of the league's name.
    /// </summary>
    [XmlAttribute("Name")]
    public string Name { get; set; }

    [XmlAttribute("SortIndex")]
    public int SortIndex { get; set; }

    /// <summary>
    /// "STANDARD" or "FAST"; the league list offers only these two kinds.
    /// </summary>
    [XmlAttribute("Category")]
    public string Category { get; set; }

    /// <summary>
    /// Range (inclusive) of the competition division a user must be in to join.
    /// </summary>
    [XmlAttribute("MinProgressionDivisionAllowed")]
    public int MinProgressionDivisionAllowed { get; set; }

    [XmlAttribute("MaxProgressionDivisionAllowed")]
    public int MaxProgressionDivisionAllowed { get; set; }

    [XmlAttribute("TotalUsers")]
    public int TotalUsers { get; set; }

    [XmlAttribute("TimeLimitInHours")]
    public int TimeLimitInHours { get; set; }

    [XmlAttribute("TimeLimitInDays")]
    public int TimeLimitInDays { get; set; }

    [XmlAttribute("EntryFeeSoftCurrency")]
    public int EntryFeeSoftCurrency { get; set; }

    [XmlAttribute("EntryFeeHardCurrency")]
    public int EntryFeeHardCurrency { get; set; }

    /// <summary>
    /// RewardPayoffTable mapping IDs for a won and a lost league game.
    /// </summary>
    [XmlAttribute("EndOfGameRewardPayoffMappingWin")]
    public int EndOfGameRewardPayoffMappingWin { get; set; }

    [XmlAttribute("EndOfGameRewardPayoffMappingLoss")]
    public int EndOfGameRewardPayoffMappingLoss { get; set; }

    [XmlElement("LeagueReward")]
    public LeagueReward[] Rewards;
}
