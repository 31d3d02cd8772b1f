using System;
using System.Xml.Serialization;

/// <summary>
/// The price of every uniform of one Type.
/// </summary>
[Serializable]
[XmlType("UniformCost")]
public class UniformCost
{
    [XmlAttribute("Type")]
    public string Type { get; set; }

    [XmlAttribute("PriceCurrency")]
    public int PriceCurrency { get; set; }

    [XmlAttribute("PriceCurrencyType")]
    public ECurrencyType PriceCurrencyType { get; set; }

    [XmlAttribute("SalePriceHardCurrency")]
    public int SalePriceHardCurrency { get; set; }

    /// <summary>
    /// The hard currency sale price while a uniform sale runs, if the price is in hard currency and
    /// the sale price is set and different; otherwise the list price.
    /// </summary>
    public int GetPriceForUser()
    {
        int result = PriceCurrency;

        ItemSale activeItemSale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
        if (activeItemSale != null
            && activeItemSale.Uniform
            && PriceCurrencyType == ECurrencyType.HARD
            && SalePriceHardCurrency != 0
            && SalePriceHardCurrency != PriceCurrency)
        {
            result = SalePriceHardCurrency;
        }

        return result;
    }

    public bool IsCurrentlyOnSale()
    {
        return GetPriceForUser() != PriceCurrency;
    }
}
