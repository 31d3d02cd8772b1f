using System;
using System.Xml.Serialization;

/// <summary>
/// Stores various pieces of data about the user's team progression (win/loss, current division, etc).
/// </summary>
[Serializable]
[XmlType("UserProgressionData")]
public class UserProgressionData : Serializable<UserProgressionData> {
	
	/// <summary>
	/// Parameterless constructor only used for deserialization.
	/// </summary>
	public UserProgressionData() {
	}
	
	/// <summary>
	/// The current division rank, as copied from the division configuration data at the most recent save.
	/// </summary>
	[XmlAttribute("DivisionRank")]
	public int DivisionRank { get; set; }
	
	/// <summary>
	/// The user's total wins in their current division.
	/// </summary>
	[XmlAttribute("DivisionWins")]
	public int DivisionWins { get; set; }
	
	/// <summary>
	/// Stores the total number of wins at the time when this user's most recent promotion occurred. (1 overall promotion for each division won.)
	/// </summary>
	[XmlAttribute("OverallWinsAtCurrentDivisionStart")]
	public int OverallWinsAtCurrentDivisionStart { get; set; }
	
	/// <summary>
	/// Whether or not the user is currently in a division playoff.
	/// </summary>
	[XmlAttribute("CurrentlyInPlayoffs")]
	public bool CurrentlyInPlayoffs { get; set; }
	
	/// <summary>
	/// The user's total playoff wins since the last time (s)he won a division championship.
	/// </summary>
	[XmlAttribute("PlayoffWins")]
	public int PlayoffWins { get; set; }
	
	/// <summary>
	/// The user's total playoff losses since the last time (s)he won a division championship.
	/// </summary>
	[XmlAttribute("PlayoffLosses")]
	public int PlayoffLosses { get; set; }
	
	/// <summary>
	/// If this user has at least 1 division championship, this variable stores the highest ranked division (s)he has won.
	/// </summary>
	[XmlAttribute("HighestDivisionChampionships")]
	public int HighestDivisionChampionships { get; set; }
	
	/// <summary>
	/// If user has just won a playoff, this variable stores whether or not (s)he just made the playoff (rather than advancing to the next playoff round).
	/// </summary>
	[XmlAttribute("JustMadePlayoffs")]
	public bool JustMadePlayoffs { get; set; }
	
	/// <summary>
	/// If user has just won a playoff, this variable stores whether or not (s)he advanced to the next division.
	/// </summary>
	[XmlAttribute("JustWonPlayoffsAndGotPromoted")]
	public bool JustWonPlayoffsAndGotPromoted { get; set; }
	
	/// <summary>
	/// If user has just won a playoff, this variable stores the rank of the division the won the playoff for.
	/// </summary>
	[XmlAttribute("DivisionRankForMostRecentPlayoffWin")]
	public int DivisionRankForMostRecentPlayoffWin { get; set; }
	
	/// <summary>
	/// If user has just won a playoff, this variable stores whether or not (s)he won the highest division thus far.
	/// </summary>
	[XmlAttribute("JustWonPlayoffsForHighestDivChampionship")]
	public bool JustWonPlayoffsForHighestDivChampionship { get; set; }
	
	/// <summary>
	/// If user has just lost a playoff, this variable stores whether or not (s)he was dropped a division.
	/// </summary>
	[XmlAttribute("JustLostPlayoffs")]
	public bool JustLostPlayoffs { get; set; }
	
}
