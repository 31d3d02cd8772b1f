using System;
using System.Xml.Serialization;

/// <summary>
/// The soft currency packs. A second list under SoftCurrencyPacksSale replaces the normal one
/// between its SaleStartDate and SaleEndDate.
/// </summary>
[Serializable]
[XmlType("SoftCurrencyPacks")]
public class SoftCurrencyPacks : Serializable<SoftCurrencyPacks>
{
    [XmlElement("CurrencyPack")]
    public CurrencyPack[] Items;

    [XmlAttribute("SaleStartDate")]
    public string SaleStartDateProxy
    {
        get
        {
            return SaleStartDate.ToString("MM/dd/yyyy HH:mm");
        }
        set
        {
            SaleStartDate = DateTime.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    [XmlIgnore]
    public DateTime SaleStartDate { get; set; }

    [XmlAttribute("SaleEndDate")]
    public string SaleEndDateProxy
    {
        get
        {
            return SaleEndDate.ToString("MM/dd/yyyy HH:mm");
        }
        set
        {
            SaleEndDate = DateTime.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    [XmlIgnore]
    public DateTime SaleEndDate { get; set; }

    /// <summary>
    /// First pack with that sort index, or null.
    /// </summary>
    public CurrencyPack GetBySortIndex(int iSortIndex)
    {
        if (Items != null)
        {
            foreach (CurrencyPack currencyPack in Items)
            {
                if (currencyPack.SortIndex == iSortIndex)
                {
                    return currencyPack;
                }
            }
        }
        return null;
    }
}
