using System;
using System.Xml.Serialization;

/// <summary>
/// An in-app purchase of Amount hard or soft currency, identified by its store product ID.
/// The text fields are localization keys; Cost and OriginalCost are display prices in dollars
/// ("4.99"), PriceInCents is what the purchase adds to the user's spend.
/// </summary>
[Serializable]
[XmlType("CurrencyPack")]
public class CurrencyPack
{
    [XmlAttribute("AppleIAPProductID")]
    public string AppleIAPProductID { get; set; }

    [XmlAttribute("AppleIAPReferenceName")]
    public string AppleIAPReferenceName { get; set; }

    [XmlAttribute("SortIndex")]
    public int SortIndex { get; set; }

    [XmlAttribute("Amount")]
    public int Amount { get; set; }

    [XmlAttribute("Cost")]
    public string Cost { get; set; }

    [XmlAttribute("OriginalCost")]
    public string OriginalCost { get; set; }

    [XmlAttribute("PriceInCents")]
    public int PriceInCents { get; set; }

    [XmlAttribute("UpsellText")]
    public string UpsellText { get; set; }

    [XmlAttribute("BonusText")]
    public string BonusText { get; set; }

    [XmlAttribute("PackageNameText")]
    public string PackageNameText { get; set; }

    /// <summary>
    /// Hidden packs are left out of the store lists (a hard currency pack still shows when the
    /// store recommends it).
    /// </summary>
    [XmlAttribute("Hidden")]
    public bool Hidden { get; set; }
}
