using System;
using System.Xml.Serialization;

/// <summary>
/// A player rented to the franchise roster for Games games, for PriceCoins franchise player coins
/// or PriceHC hard currency.
/// </summary>
[Serializable]
[XmlType("FranchisePlayer")]
public class FranchisePlayer
{
    [XmlAttribute("ID")]
    public string ID { get; set; }

    [XmlAttribute("Games")]
    public int Games { get; set; }

    [XmlAttribute("PriceCoins")]
    public int PriceCoins { get; set; }

    [XmlAttribute("PriceHC")]
    public int PriceHC { get; set; }
}
