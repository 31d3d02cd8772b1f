using System;
using System.Xml.Serialization;

/// <summary>
/// One slot of a player pack: the player, a replacement player offered when the first one is
/// already owned, and the draft pick given when both are owned.
/// </summary>
[Serializable]
[XmlType("PlayerOrDP")]
public class PlayerOrDP
{
	[XmlAttribute("PlayerID")]
	public string PlayerID { get; set; }

	[XmlAttribute("ReplacementPlayerID")]
	public string ReplacementPlayerID { get; set; }

	[XmlAttribute("DraftPickID")]
	public string DraftPickID { get; set; }
}
