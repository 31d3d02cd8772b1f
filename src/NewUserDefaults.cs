using System;
using System.Xml.Serialization;

/// <summary>
/// What a new user starts with: currencies, counts of each consumable, and one draft pick and one
/// mystery box of the given IDs (an unknown ID gives none).
/// </summary>
[Serializable]
[XmlType("NewUserDefaults")]
public class NewUserDefaults : Serializable<NewUserDefaults>
{
    [XmlAttribute("DefaultHardCurrency")] public int DefaultHardCurrency { get; set; }
    [XmlAttribute("DefaultSoftCurrency")] public int DefaultSoftCurrency { get; set; }
    [XmlAttribute("DefaultBonusGames")] public int DefaultBonusGames { get; set; }
    [XmlAttribute("DefaultEnergyBars")] public int DefaultEnergyBars { get; set; }
    [XmlAttribute("DefaultIceWraps")] public int DefaultIceWraps { get; set; }
    [XmlAttribute("DefaultFranchisePlayerCoins")] public int DefaultFranchisePlayerCoins { get; set; }
    [XmlAttribute("DefaultGreenRings")] public int DefaultGreenRings { get; set; }
    [XmlAttribute("DefaultBlueRings")] public int DefaultBlueRings { get; set; }
    [XmlAttribute("DefaultPurpleRings")] public int DefaultPurpleRings { get; set; }
    [XmlAttribute("DefaultOneDraftPickOfID")] public string DefaultOneDraftPickOfID { get; set; }
    [XmlAttribute("DefaultOneMysteryBoxOfID")] public string DefaultOneMysteryBoxOfID { get; set; }
}
