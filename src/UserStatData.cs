using System;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// Stores data about user's win/loss record & miscellaneous start data.
/// </summary>
[Serializable]
[XmlType("UserStatData")]
public class UserStatData : Serializable<UserStatData> {
	
	/// <summary>
	/// Parameterless constructor used for deserialization.
	/// </summary>
	public UserStatData() {
	}
	
	/// <summary>
	/// Stores the total number of regular season game wins.
	/// </summary>
	[XmlAttribute("OverallWins")]
	public int OverallWins { get; set; }
	
	/// <summary>
	/// Stores the total number of regular season game losses.
	/// </summary>
	[XmlAttribute("OverallLosses")]
	public int OverallLosses { get; set; }
	
	/// <summary>
	/// If a matchup is within a division playoff, you have a streak equal to your total playoff wins. Otherwise, you have a streak equal to your current total wins minus the number of wins that existed when your current division started.
	/// </summary>
	[XmlAttribute("OverallStreak")]
	public int OverallStreak { get; set; }
	
	/// <summary>
	/// Stores this user's total number of innings played when including all games in his/her history.
	/// </summary>
	[XmlAttribute("InningsPlayed")]
	public int InningsPlayed { get; set; }

	/// <summary>
	/// Whether or not the user has completed his/her first tutorial game.
	/// </summary>
	[XmlAttribute("HasTriedTutorial")]
	public bool HasTriedTutorial { get; set; }

	/// <summary>
	/// Whether or not the user has finished his/her first regular "bonus game", against the AI.
	/// </summary>
	[XmlAttribute("HasTriedABonusGame")]
	public bool HasTriedABonusGame { get; set; }

	/// <summary>
	/// Whether or not the user has received the reward for being invited to join the game by a friend through a Facebook App Invite.
	/// </summary>
	[XmlAttribute("HasReceivedAppInviteReceiverReward")]
	public bool HasReceivedAppInviteReceiverReward { get; set; }

	/// <summary>
	/// Whether or not the user has opened a premium currency draft pick yet.
	/// </summary>
	[XmlAttribute("HasOpenedAPremiumCurrencyDraftPick")]
	public bool HasOpenedAPremiumCurrencyDraftPick { get; set; }

	/// <summary>
	/// Whether or not the user has changed his name specifically from the random name that was generated at account creation.
	/// </summary>
	[XmlAttribute("HasChangedHisName")]
	public bool HasChangedHisName { get; set; }

	/// <summary>
	/// The number of public leagues this user has won, that had bragging rights weighted.
	/// </summary>
	[XmlAttribute("PublicLeagueChampionships")]
	public int PublicLeagueChampionships { get; set; }

	/// <summary>
	/// The number of private leagues this user has won, that had bragging rights weighted.
	/// </summary>
	[XmlAttribute("PrivateLeagueChampionships")]
	public int PrivateLeagueChampionships { get; set; }

	/// <summary>
	/// The number of leaderboard tournaments this user has won, that had bragging rights weighted.
	/// </summary>
	[XmlAttribute("LeaderboardTournamentChampionships")]
	public int LeaderboardTournamentChampionships { get; set; }

	/// <summary>
	/// The number of bracket playoffs this user has won, that had bragging rights weighted.
	/// </summary>
	[XmlAttribute("BracketPlayoffChampionships")]
	public int BracketPlayoffChampionships { get; set; }

	/// <summary>
	/// Collection of win/loss data per opponent
	/// </summary>
	[XmlElement("HeadToHeadStat")]
	public List<HeadToHeadStat> HeadToHeadStats { get; set; }

	/// <summary>
	/// Whether or not the user has received the "Like" or "Follow" reward for the Facebook page.
	/// </summary>
	[XmlAttribute("HasReceivedFacebookReward")]
	public bool HasReceivedFacebookReward { get; set; }

	/// <summary>
	/// Wins since the last promotion. This depends on the current user's progression data, not on
	/// data held by this object.
	/// </summary>
	private int OverallWinsInCurrentDivision
	{
		get {
			return OverallWins - AppManager.Instance.StorageManager.UserData.UserProgressionData.OverallWinsAtCurrentDivisionStart;
		}
	}

	/// <summary>
	/// True at every multiple of winCount within the current division. Example: with winCount 5,
	/// the 5th and 10th wins after a promotion. Zero wins never count, and winCount must be
	/// non-zero.
	/// </summary>
	public bool EveryXWinsAfterGoingUpADivision(int winCount) {
		return OverallWinsInCurrentDivision > 0 && OverallWinsInCurrentDivision % winCount == 0;
	}

	public bool EveryXWins(int winCount) {
		return OverallWins > 0 && OverallWins % winCount == 0;
	}
}
