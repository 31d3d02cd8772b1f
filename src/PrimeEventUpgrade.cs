using System;
using System.Xml.Serialization;

/// <summary>
/// An upgrade level (Category names an EUpgradeCategory) as listed for prime events.
/// </summary>
[Serializable]
[XmlType("PrimeUpgrade")]
public class PrimeEventUpgrade
{
    [XmlAttribute("Category")]
    public string Category { get; set; }

    [XmlAttribute("Level")]
    public int Level { get; set; }
}
