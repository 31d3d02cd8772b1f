using System;
using System.Xml.Serialization;

/// <summary>
/// What buying a level costs, the same for every category: soft or hard currency (a price of 0
/// means it can't be paid that way).
/// </summary>
[Serializable]
[XmlType("UpgradeCost")]
public class UpgradeCost
{
    [XmlAttribute("Level")]
    public int Level { get; set; }

    [XmlAttribute("SoftCurrencyPrice")]
    public int SoftCurrencyPrice { get; set; }

    [XmlAttribute("HardCurrencyPrice")]
    public int HardCurrencyPrice { get; set; }

    [XmlAttribute("SaleHardCurrencyPrice")]
    public int SaleHardCurrencyPrice { get; set; }

    /// <summary>
    /// The sale price while an upgrade sale runs and it is set and different; otherwise the hard
    /// currency price.
    /// </summary>
    public int GetHardCurrencyPriceForUser()
    {
        int nPrice = HardCurrencyPrice;
        ItemSale activeItemSale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
        if (activeItemSale != null && activeItemSale.Upgrade && SaleHardCurrencyPrice != 0 && SaleHardCurrencyPrice != HardCurrencyPrice)
        {
            nPrice = SaleHardCurrencyPrice;
        }
        return nPrice;
    }

    public bool IsCurrentlyOnSale()
    {
        return GetHardCurrencyPriceForUser() != HardCurrencyPrice;
    }
}
