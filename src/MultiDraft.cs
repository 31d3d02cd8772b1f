using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A bundle of draft picks bought and opened at once. DraftPickPacks lists the picks and how many
/// of each; the players drawn when it is opened are kept in BoughtPlayers for the result dialogs.
/// </summary>
[Serializable]
[XmlType("MultiDraft")]
public class MultiDraft : Serializable<MultiDraft>
{
    [XmlAttribute("ID")]
    public string ID { get; set; }

    [XmlAttribute("Name")]
    public string Name { get; set; }

    [XmlAttribute("Description")]
    public string Description { get; set; }

    [XmlAttribute("SortIndex")]
    public int SortIndex { get; set; }

    [XmlAttribute("EligibleToDisplay")]
    public bool EligibleToDisplay { get; set; }

    /// <summary>
    /// Hard currency price while a draft pick sale runs; 0 means no discount.
    /// </summary>
    [XmlAttribute("SalePriceHardCurrency")]
    public int SalePriceHardCurrency { get; set; }

    [XmlElement("CurrencyPrice")]
    public PriceObjectCurrency[] CurrencyPrices;

    [XmlElement("ConsumablePrice")]
    public PriceObjectConsumable[] ConsumablePrices;

    [XmlElement("DraftPickPacks")]
    public DraftPickPacks DraftPickPacks;

    [XmlIgnore]
    public List<PlayerData> BoughtPlayers = new List<PlayerData>();

    /// <summary>
    /// One icon per pick in the bundle, in pack order (a pack of 3 adds its pick's icon three
    /// times); unknown picks add nothing.
    /// </summary>
    public List<string> GetIconNames()
    {
        List<string> iconNames = new List<string>();
        if (DraftPickPacks != null && DraftPickPacks.Items != null)
        {
            foreach (DraftPickPack pack in DraftPickPacks.Items)
            {
                DraftPick dp = AppManager.Instance.StorageManager.Configuration.GetDraftPick(pack.DraftPickID);
                if (dp == null)
                {
                    continue;
                }
                for (int i = 0; i < pack.Quantity; i++)
                {
                    iconNames.Add(dp.Icon);
                }
            }
        }
        return iconNames;
    }

    /// <summary>
    /// On sale while a draft pick sale runs and the bundle has a sale price different from its
    /// hard currency price.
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

[Serializable]
[XmlType("DraftPickPacks")]
public class DraftPickPacks
{
    [XmlElement("DraftPickPack")]
    public DraftPickPack[] Items;
}

/// <summary>
/// Quantity picks of the draft pick DraftPickID (regular or position based).
/// </summary>
[Serializable]
[XmlType("DraftPickPack")]
public class DraftPickPack
{
    [XmlAttribute("DraftPickID")]
    public string DraftPickID { get; set; }

    [XmlAttribute("Quantity")]
    public int Quantity { get; set; }
}
