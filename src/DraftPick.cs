using System;
using System.Xml.Serialization;

/// <summary>
/// A draft pick of the store: opening it draws one player from the star tiers of its chance
/// tables, limited to the positions in LegalDraftPositions. Priced in currency (CurrencyPrice) or,
/// for elite picks, in rings (ConsumablePrice).
/// </summary>
[Serializable]
[XmlType("DraftPick")]
public class DraftPick : Serializable<DraftPick>
{
    [XmlAttribute("ID")]
    public string ID { get; set; }

    /// <summary>
    /// Localization key of the pick's name; Description and Abbreviation are keys too.
    /// </summary>
    [XmlAttribute("Name")]
    public string Name { get; set; }

    [XmlAttribute("Description")]
    public string Description { get; set; }

    [XmlAttribute("Abbreviation")]
    public string Abbreviation { get; set; }

    /// <summary>
    /// Sprite name; empty for picks shown as a circle with their abbreviation.
    /// </summary>
    [XmlAttribute("Icon")]
    public string Icon { get; set; }

    [XmlAttribute("SortIndex")]
    public int SortIndex { get; set; }

    [XmlAttribute("EligibleToDisplay")]
    public bool EligibleToDisplay { get; set; }

    /// <summary>
    /// Premium picks use the "Spender" chances for first-time spenders.
    /// </summary>
    [XmlAttribute("IsPremium")]
    public bool IsPremium { get; set; }

    /// <summary>
    /// Positions a drawn player may play, as flags ("All", or e.g. "Starter LongRelief").
    /// </summary>
    [XmlAttribute("LegalDraftPositions")]
    public EPlayerPosition LegalDraftPositions { get; set; }

    [XmlAttribute("TradeForPickAllowed")]
    public bool TradeForPickAllowed { get; set; }

    /// <summary>
    /// Star value of the players the user must trade in to get this pick.
    /// </summary>
    [XmlAttribute("TradeForPickEquivalentPlayerStarValue")]
    public float TradeForPickEquivalentPlayerStarValue { get; set; }

    /// <summary>
    /// Hard currency price while a draft pick sale runs; 0 means the pick is not discounted.
    /// </summary>
    [XmlAttribute("SalePriceHardCurrency")]
    public int SalePriceHardCurrency { get; set; }

    [XmlElement("CurrencyPrice")]
    public PriceObjectCurrency[] CurrencyPrices;

    [XmlElement("ConsumablePrice")]
    public PriceObjectConsumable[] ConsumablePrices;

    [XmlElement("Chances")]
    public Chances[] ChancesTables;

    /// <summary>
    /// The chance table of that type; a pick without one uses its first table.
    /// </summary>
    public Chances GetChancesByType(string type)
    {
        if (ChancesTables == null || ChancesTables.Length == 0)
        {
            return new Chances();
        }

        foreach (Chances chances in ChancesTables)
        {
            if (chances.Type == type)
            {
                return chances;
            }
        }
        return ChancesTables[0];
    }

    /// <summary>
    /// On sale while a draft pick sale runs and the pick has a sale price different from its hard
    /// currency price.
    /// </summary>
    public bool IsCurrentlyOnSale()
    {
        ItemSale activeItemSale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
        return activeItemSale != null
            && activeItemSale.DraftPick
            && SalePriceHardCurrency != 0
            && SalePriceHardCurrency != PriceObjectCurrency.GetTotalCost(CurrencyPrices, ECurrencyType.HARD);
    }

    public TransactionDefinition GetTransactionDefinition()
    {
        return TransactionDefinition.FromPrices(ConsumablePrices, CurrencyPrices, IsCurrentlyOnSale(), SalePriceHardCurrency);
    }
}
