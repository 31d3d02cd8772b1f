using System;
using System.Xml.Serialization;

/// <summary>
/// A mystery box of the store: opening it gives one of MysteryBoxRewards, picked with the weight
/// table for the user ("Spender" or "Nonspender"), whose weights match the rewards index for index.
/// </summary>
[Serializable]
[XmlType("MysteryBox")]
public class MysteryBox : Serializable<MysteryBox>
{
    [XmlAttribute("ID")]
    public string ID { get; set; }

    /// <summary>
    /// Localization key of the box's name.
    /// </summary>
    [XmlAttribute("Name")]
    public string Name { get; set; }

    [XmlAttribute("SortIndex")]
    public int SortIndex { get; set; }

    [XmlAttribute("EligibleToDisplay")]
    public bool EligibleToDisplay { get; set; }

    /// <summary>
    /// Division ranks, inclusive, for which a league offering this box shows it.
    /// </summary>
    [XmlAttribute("MinLegalDivisionRank")]
    public int MinLegalDivisionRank { get; set; }

    [XmlAttribute("MaxLegalDivisionRank")]
    public int MaxLegalDivisionRank { get; set; }

    /// <summary>
    /// Sprite name of the box.
    /// </summary>
    [XmlAttribute("Icon")]
    public string GetIconName { get; set; }

    [XmlElement("CurrencyPrice")]
    public PriceObjectCurrency[] CurrencyPrices;

    [XmlElement("ConsumablePrice")]
    public PriceObjectConsumable[] ConsumablePrices;

    [XmlElement("MysteryBoxRewards")]
    public MysteryBoxRewards MysteryBoxRewards;

    [XmlElement("MysteryBoxRewardWeights")]
    public MysteryBoxRewardWeights[] RewardWeights;

    /// <summary>
    /// The weight table with that ID, or null.
    /// </summary>
    public MysteryBoxRewardWeights GetMysteryBoxRewardWeightsByID(string ID)
    {
        if (RewardWeights != null)
        {
            foreach (MysteryBoxRewardWeights weights in RewardWeights)
            {
                if (weights.ID == ID)
                {
                    return weights;
                }
            }
        }
        return null;
    }

    public TransactionDefinition GetTransactionDefinition()
    {
        return TransactionDefinition.FromPrices(ConsumablePrices, CurrencyPrices, false, 0);
    }
}

[Serializable]
[XmlType("MysteryBoxRewards")]
public class MysteryBoxRewards
{
    [XmlElement("RewardData")]
    public RewardData[] Items;
}
