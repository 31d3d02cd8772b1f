using System;
using System.Xml.Serialization;

/// <summary>
/// The user's record against one opponent. Streak is signed: positive for a run of wins, negative
/// for a run of losses.
/// </summary>
[Serializable]
[XmlType("HeadToHeadStat")]
public class HeadToHeadStat
{
	/// <summary>
	/// OpponentID of the row that sums the opponents trimmed from the list.
	/// </summary>
	public const string strOppIdOthers = "Others";

	[XmlAttribute("OpponentID")]
	public string OpponentID { get; set; }

	[XmlAttribute("OpponentName")]
	public string OpponentName { get; set; }

	[XmlAttribute("Wins")]
	public int Wins { get; set; }

	[XmlAttribute("Losses")]
	public int Losses { get; set; }

	[XmlAttribute("Streak")]
	public int Streak { get; set; }
}
