using System;
using System.Xml.Serialization;

/// <summary>
/// The result of one league home game, kept in the LeagueUserData of the member who played it:
/// User is that member, Opponent the member he played.
/// </summary>
[Serializable]
[XmlType("LeagueGameProgressionData")]
public class LeagueGameProgressionData
{
	[XmlAttribute("GameID")]
	public string GameID { get; set; }

	[XmlAttribute("OpponentId")]
	public string OpponentId { get; set; }

	[XmlAttribute("UserFinalScore")]
	public int UserFinalScore { get; set; }

	[XmlAttribute("OpponentFinalScore")]
	public int OpponentFinalScore { get; set; }

	[XmlAttribute("CompletionTime")]
	public DateTime CompletionTime { get; set; }
}
