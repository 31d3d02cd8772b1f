using System;
using System.Xml.Serialization;

/// <summary>
/// Reaching Points in a prime event earns Items.
/// </summary>
[Serializable]
[XmlType("PrimeEventThreshold")]
public class PrimeEventThreshold
{
    [XmlAttribute("Points")]
    public int Points { get; set; }

    [XmlElement("RewardData")]
    public RewardData[] Items;
}
