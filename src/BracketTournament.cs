/*
 * Describes one bracket tournament as configured in XML: its ID and sort position, its entry fee,
 * the range of division ranks allowed to enter, the opponents' division, a status, per-round
 * outcome mappings, per-round replay fees and a list of rewards. BracketTournaments looks entries
 * up by ID or SortIndex. The Rewards array is what BracketTournamentData.CollectRewards awards
 * when a finished tournament is collected.
 */
using System;
using System.Xml.Serialization;

[Serializable, XmlType("BracketTournament")]
public class BracketTournament : Serializable<BracketTournament>
{
    [XmlAttribute("ID")]
    public string ID { get; set; }
    [XmlAttribute("SortIndex")]
    public int SortIndex { get; set; }
    [XmlAttribute("Name")]
    public string Name { get; set; }
    /// <summary>
    /// The currency type is a raw string here, while BattingBoost and ConsumablePack use the
    /// ECurrencyType enum, so this XML text is read without being matched against enum names.
    /// </summary>
    [XmlAttribute("EntryFeeCurrencyType")]
    public string EntryFeeCurrencyType { get; set; }
    [XmlAttribute("EntryFeeAmount")]
    public int EntryFeeAmount { get; set; }
    [XmlAttribute("MinDivisionRankAllowedToEnter")]
    public int MinDivisionRankAllowedToEnter { get; set; }
    [XmlAttribute("MaxDivisionRankAllowedToEnter")]
    public int MaxDivisionRankAllowedToEnter { get; set; }
    [XmlAttribute("DivisionRankIDOpponents")]
    public int DivisionRankIDOpponents { get; set; }
    [XmlAttribute("Status")]
    public string Status { get; set; }
    /// <summary>
    /// Eight integers give a win value and a loss value for each of the four rounds: first, second,
    /// semifinal and final. This class only stores them.
    /// </summary>
    [XmlAttribute("EndOfGameRewardPayoffMappingFirstRoundWin")]
    public int EndOfGameRewardPayoffMappingFirstRoundWin { get; set; }
    [XmlAttribute("EndOfGameRewardPayoffMappingFirstRoundLoss")]
    public int EndOfGameRewardPayoffMappingFirstRoundLoss { get; set; }
    [XmlAttribute("EndOfGameRewardPayoffMappingSecondRoundWin")]
    public int EndOfGameRewardPayoffMappingSecondRoundWin { get; set; }
    [XmlAttribute("EndOfGameRewardPayoffMappingSecondRoundLoss")]
    public int EndOfGameRewardPayoffMappingSecondRoundLoss { get; set; }
    [XmlAttribute("EndOfGameRewardPayoffMappingSemiFinalWin")]
    public int EndOfGameRewardPayoffMappingSemiFinalWin { get; set; }
    [XmlAttribute("EndOfGameRewardPayoffMappingSemiFinalLoss")]
    public int EndOfGameRewardPayoffMappingSemiFinalLoss { get; set; }
    [XmlAttribute("EndOfGameRewardPayoffMappingFinalsWin")]
    public int EndOfGameRewardPayoffMappingFinalsWin { get; set; }
    [XmlAttribute("EndOfGameRewardPayoffMappingFinalsLoss")]
    public int EndOfGameRewardPayoffMappingFinalsLoss { get; set; }
    /// <summary>
    /// Each round has its own replay fee, stored as a currency-type string paired with an amount.
    /// </summary>
    [XmlAttribute("Round1ReplayFeeCurrencyType")]
    public string Round1ReplayFeeCurrencyType { get; set; }
    [XmlAttribute("Round1ReplayFeeAmount")]
    public int Round1ReplayFeeAmount { get; set; }
    [XmlAttribute("Round2ReplayFeeCurrencyType")]
    public string Round2ReplayFeeCurrencyType { get; set; }
    [XmlAttribute("Round2ReplayFeeAmount")]
    public int Round2ReplayFeeAmount { get; set; }
    [XmlAttribute("SemiFinalsReplayFeeCurrencyType")]
    public string SemiFinalsReplayFeeCurrencyType { get; set; }
    [XmlAttribute("SemiFinalsReplayFeeAmount")]
    public int SemiFinalsReplayFeeAmount { get; set; }
    [XmlAttribute("FinalsReplayFeeCurrencyType")]
    public string FinalsReplayFeeCurrencyType { get; set; }
    [XmlAttribute("FinalsReplayFeeAmount")]
    public int FinalsReplayFeeAmount { get; set; }
    /// <summary>
    /// This is a public field rather than a property, but XmlSerializer still fills it with one
    /// entry per RewardData element. CollectRewards handles the case where it is null.
    /// </summary>
    [XmlElement("RewardData")]
    public RewardData[] Rewards;
}
