using System;
using System.Xml.Serialization;

/// <summary>
/// Relative weights of the star tiers a draft pick draws from. They need not add up to 1: the
/// lottery divides by the total of the tiers that still have players. Type names the table
/// ("Standard", or "Spender" for first-time spenders on premium picks).
/// </summary>
[Serializable]
[XmlType("Chances")]
public class Chances
{
    [XmlAttribute("Type")]
    public string Type { get; set; }

    [XmlAttribute("Chance1Star")]
    public float Chance1Star { get; set; }

    [XmlAttribute("Chance1AndAHalfStar")]
    public float Chance1AndAHalfStar { get; set; }

    [XmlAttribute("Chance2Star")]
    public float Chance2Star { get; set; }

    [XmlAttribute("Chance2AndAHalfStar")]
    public float Chance2AndAHalfStar { get; set; }

    [XmlAttribute("Chance3Star")]
    public float Chance3Star { get; set; }

    [XmlAttribute("Chance3AndAHalfStar")]
    public float Chance3AndAHalfStar { get; set; }

    [XmlAttribute("Chance4Star")]
    public float Chance4Star { get; set; }

    [XmlAttribute("Chance4AndAHalfStar")]
    public float Chance4AndAHalfStar { get; set; }

    [XmlAttribute("Chance5Star")]
    public float Chance5Star { get; set; }
}
