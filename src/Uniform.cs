using System;
using System.Xml.Serialization;

/// <summary>
/// A team uniform: a home and a visiting set of colours plus the two team colours used for
/// helmets and initials. Type selects its price in UniformCosts; Filter is the store category.
/// </summary>
[Serializable]
[XmlType("Uniform")]
public class Uniform
{
    [XmlAttribute("ID")]
    public string ID { get; set; }

    /// <summary>
    /// Cost type; uniforms of type "Default" are the ones new users start with.
    /// </summary>
    [XmlAttribute("Type")]
    public string Type { get; set; }

    /// <summary>
    /// Store filter name, also a localization key.
    /// </summary>
    [XmlAttribute("Filter")]
    public string Filter { get; set; }

    [XmlAttribute("SortIndex")]
    public int SortIndex { get; set; }

    [XmlAttribute("AvailableInStore")]
    public bool AvailableInStore { get; set; }

    [XmlAttribute("PrimaryLightColor")]
    public string PrimaryLightColor { get; set; }

    [XmlAttribute("PrimaryDarkColor")]
    public string PrimaryDarkColor { get; set; }

    [XmlElement("HomeUniform")]
    public UniformData HomeUniform;

    [XmlElement("VisitingUniform")]
    public UniformData VisitingUniform;
}
