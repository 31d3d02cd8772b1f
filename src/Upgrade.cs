using System;
using System.Xml.Serialization;

/// <summary>
/// A coach upgrade of the store. Each level improves the category by PctImprovementPerLevel
/// percent; level prices are in UpgradeCosts. MenuSection is "Offense" or "Defense".
/// </summary>
[Serializable]
[XmlType("Upgrade")]
public class Upgrade
{
    [XmlAttribute("Category")]
    public EUpgradeCategory Category { get; set; }

    [XmlAttribute("SortIndex")]
    public int SortIndex { get; set; }

    [XmlAttribute("MenuSection")]
    public string MenuSection { get; set; }

    /// <summary>
    /// Localization keys of the name and texts.
    /// </summary>
    [XmlAttribute("Name")]
    public string Name { get; set; }

    [XmlAttribute("Description")]
    public string Description { get; set; }

    [XmlAttribute("ImprovementDescription")]
    public string ImprovementDescription { get; set; }

    [XmlAttribute("PctImprovementPerLevel")]
    public float PctImprovementPerLevel { get; set; }
}
