/*
 * Each property holds one screen's link path, read from the matching attribute of a
 * DeepLinkingData XML element through the Serializable base. The class has no logic of its own:
 * callers read the property for the screen they want, and an attribute missing from the data
 * leaves its property null.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// The link path that opens each screen when the app is started from a deep link.
/// </summary>
[Serializable]
[XmlType("DeepLinkingData")]
public class DeepLinkingData : Serializable<DeepLinkingData>
{
    [XmlAttribute("DraftPicks")] public string DraftPicks { get; set; }
    [XmlAttribute("EliteDraftPicks")] public string EliteDraftPicks { get; set; }
    [XmlAttribute("FreeAgents")] public string FreeAgents { get; set; }
    [XmlAttribute("FranchisePlayers")] public string FranchisePlayers { get; set; }
    [XmlAttribute("StoreUpgrades")] public string StoreUpgrades { get; set; }
    [XmlAttribute("StoreUniforms")] public string StoreUniforms { get; set; }
    [XmlAttribute("Boosts")] public string Boosts { get; set; }
    [XmlAttribute("ThreePlayerPacks")] public string ThreePlayerPacks { get; set; }
    [XmlAttribute("Events")] public string Events { get; set; }
    [XmlAttribute("Leagues")] public string Leagues { get; set; }
    [XmlAttribute("Tournaments")] public string Tournaments { get; set; }
    [XmlAttribute("Settings")] public string Settings { get; set; }
    /// <summary>
    /// A new screen needs its own property here, and its XmlAttribute name must match the attribute
    /// used in the data.
    /// </summary>
    [XmlAttribute("Gameplan")] public string Gameplan { get; set; }
}
