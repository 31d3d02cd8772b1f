/*
 * Defines one purchasable batting boost read from XML attributes: an ID, a price and its currency
 * type, three stat increases and two flags. BattingBoosts holds these and finds them by ID.
 */
using System;
using System.Xml.Serialization;

[Serializable, XmlType("BattingBoost")]
public class BattingBoost : Serializable<BattingBoost>
{
    [XmlAttribute("ID")]
    public string ID { get; set; }
    [XmlAttribute("CurrencyType")]
    public ECurrencyType CurrencyType { get; set; }
    [XmlAttribute("Price")]
    public int Price { get; set; }
    [XmlAttribute("HittingImprovement")]
    public int HittingImprovement { get; set; }
    [XmlAttribute("PowerImprovement")]
    public int PowerImprovement { get; set; }
    [XmlAttribute("SpeedImprovement")]
    public int SpeedImprovement { get; set; }
    [XmlAttribute("Active")]
    public bool Active { get; set; }
    [XmlAttribute("CanAcquireViaCVA")]
    public bool CanAcquireViaCVA { get; set; }
}
