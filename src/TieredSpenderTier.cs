using System;
using System.Xml.Serialization;

/// <summary>
/// One tier of a tiered spender event: spending GoldNeededForReward hard currency during the event
/// unlocks Rewards. Tiers are listed in rising cost.
/// </summary>
[Serializable]
[XmlType("TieredSpenderTier")]
public class TieredSpenderTier
{
    [XmlAttribute("GoldNeededForReward")]
    public int GoldNeededForReward { get; set; }

    [XmlElement("RewardData")]
    public RewardData[] Rewards;

    public bool HasSpentEnoughGoldForRewards(int currencySpent)
    {
        return currencySpent >= GoldNeededForReward;
    }
}
