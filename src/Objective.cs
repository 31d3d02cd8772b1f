using System;
using System.Xml.Serialization;

/// <summary>
/// The goal of a daily challenge. Cumulative objectives add up over the day's games, SingleGame ones
/// are met by one game's total, Meta ones count actions in the menus (buying, viewing, changing the
/// gameplan).
/// </summary>
[Serializable]
[XmlType("Objective")]
public class Objective
{
    public enum ObjectiveType
    {
        Cumulative,
        Meta,
        SingleGame,
    }

    [XmlAttribute("Type")]
    public ObjectiveType Type { get; set; }

    [XmlElement("Requirement")]
    public Requirement[] Requirements;
}
