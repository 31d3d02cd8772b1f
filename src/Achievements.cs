/*
 * Defines the fixed list of baseball achievements, turns the user's stored and in-game statistics
 * into Bronze, Silver or Gold levels, and looks up the reward for a category and level. The
 * end-of-inning and end-of-game updates both walk the static Items list and ask
 * GetUpdatedLevelForUserAchievement for each level. They only ever raise the level kept in the
 * shared user data under AppManager.Instance.StorageManager. The inning pass checks only
 * per-inning achievements and saves achievement data when something rose; the game pass checks all
 * of them and does not save. AchievementRewards is a separate XML table matched by group and level
 * strings.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// XML table of rewards, in which each entry is keyed by a Group string and a Level string rather
/// than by enums.
/// </summary>
[Serializable]
[XmlTypeAttribute("AchievementRewards")]
public class AchievementRewards : Serializable<AchievementRewards> {

	[XmlElementAttribute("AchievementReward")]
	public AchievementReward[] Items;
	
	public AchievementRewards() {
		
	}
	
	/// <summary>
	/// Returns the first entry whose Group and Level both match, or null if none match or the enums
	/// have no string mapping. Items must be non-null.
	/// </summary>
	public AchievementReward Get(EAchSortCategory achSortCategory, EUserAchievementLevel userAchievementLevel)
	{
		AchievementReward assRewardReset = null;
		
		for (int i = 0, l = Items.Length; i < l; i++)
		{
			if(DoesSortCategoryMatchGroupString(achSortCategory, Items[i].Group) && 
				DoesUserAchievementLevelMatchLevelString(userAchievementLevel, Items[i].Level))
			{
				assRewardReset = Items[i];
				break;
			}
		}
		return assRewardReset;
	}
	
	/// <summary>
	/// Maps the enum to an exact, case-sensitive string. Any category other than Beginner, Advanced
	/// or Expert falls through the switch and never matches.
	/// </summary>
	private bool DoesSortCategoryMatchGroupString(EAchSortCategory achSortCat, string strGroup)
	{
		bool bMatch = false;
		switch(achSortCat)
		{
			case EAchSortCategory.Beginner:
				if(strGroup == "Beginner") 
				{
					bMatch = true;
				}
				break;
			case EAchSortCategory.Advanced:
				if(strGroup == "Advanced")
				{
					bMatch = true;
				}
				break;
			case EAchSortCategory.Expert:
				if(strGroup == "Expert")
				{
					bMatch = true;
				}
				break;
		}
		return bMatch;
	}
	
	/// <summary>
	/// Follows the same pattern for levels: only Gold, Silver and Bronze can match, so a None level
	/// never finds a reward.
	/// </summary>
	private bool DoesUserAchievementLevelMatchLevelString(EUserAchievementLevel userAchievementLevel, string strLevel)
	{
		bool bMatch = false;
		switch(userAchievementLevel)
		{
			case EUserAchievementLevel.Gold:
				if(strLevel == "Gold")
				{
					bMatch = true;
				}
				break;
			case EUserAchievementLevel.Silver:
				if(strLevel == "Silver")
				{
					bMatch = true;
				}
				break;
			case EUserAchievementLevel.Bronze:
				if(strLevel == "Bronze")
				{
					bMatch = true;
				}
				break;
		}
		return bMatch;
	}

}

/// <summary>
/// One reward row; SoftAmount and HardAmount are plain integers read from attributes of the same
/// names.
/// </summary>
[Serializable]
[XmlTypeAttribute("AchievementReward")]
public class AchievementReward : Serializable<AchievementReward> {
	
	public AchievementReward ()
	{
	}

	[XmlAttribute("Group")]
	public string Group { get; set; }
	
	[XmlAttribute("Level")]
	public string Level { get; set; }
	
	[XmlAttribute("SoftAmount")]
	public int SoftAmount { get; set; }
	
	[XmlAttribute("HardAmount")]
	public int HardAmount { get; set; }
}

/// <summary>
/// Static definition of one achievement. The three thresholds are minimum values of the tracked
/// statistic for each level and are tested Gold first. The level logic gives a sensible result only
/// when Bronze &lt;= Silver &lt;= Gold.
/// </summary>
public class Achievement
{
	public Achievement(int iID, string strNameID, EAchievements achType, 
		int iBronze, int iSilver, int iGold, bool bCheckEachInning, EAchSortCategory sortCat, int iSortInd)
	{
		ID = iID;
		NameID = strNameID;
		Type = achType;
		iNeededForBronze = iBronze;
		iNeededForSilver = iSilver;
		iNeededForGold = iGold;
		bCheckAfterEveryInning = bCheckEachInning;
		sortCategory = sortCat;
		iSortIndex = iSortInd;
	}
	
	public int ID { get; set; }
	public string NameID { get; set; }
	public EAchievements Type { get; set; }
	public int iNeededForBronze { get; set; }
	public int iNeededForSilver { get; set; }
	public int iNeededForGold { get; set; }
	/// <summary>
	/// A plain field, unlike the other members. When true, the inning pass also evaluates this
	/// achievement.
	/// </summary>
	public bool bCheckAfterEveryInning;
	public EAchSortCategory sortCategory { get; set; }
	public int iSortIndex { get; set; }
};
		
public class Achievements
{
	/// <summary>
	/// Stored levels are looked up by ID, not by list position, so changing an ID hands that stored
	/// level to another achievement; here each ID equals its position. Names and types repeat
	/// across categories with different thresholds ("Wins" appears three times). iSortIndex
	/// restarts at 0 in each category.
	/// </summary>
	public static List<Achievement> Items = new List<Achievement>()
	{
			new Achievement(0, "Wins", 				EAchievements.TotalUserWins, 				3, 6, 10, false, EAchSortCategory.Beginner, 0),
			new Achievement(1, "Games Played", 		EAchievements.TotalUserGamesPlayed, 		5, 15, 25, false, EAchSortCategory.Beginner, 1),
			new Achievement(2, "Runs Scored",		EAchievements.TotalUserTeamRunsScored,		25, 50, 100, false, EAchSortCategory.Beginner, 2),
			new Achievement(3, "Hits in a Game", 	EAchievements.TotalTeamHitsInAGame, 		8, 12, 15, true, EAchSortCategory.Beginner, 3),
			new Achievement(4, "Homers in a Game", 	EAchievements.TotalTeamHRsInAGame, 			1, 2, 3, true, EAchSortCategory.Beginner, 4),
			new Achievement(5, "Runs in a Game",	EAchievements.TotalTeamRunsInAGame,			5, 7, 10, true, EAchSortCategory.Beginner, 5),
			new Achievement(6, "Doubles in a Game", EAchievements.TotalTeamDoublesInAGame, 		2, 3, 4, true, EAchSortCategory.Beginner, 6),
			new Achievement(7, "Walks in a Game",EAchievements.TotalTeamWalksInAGame,			2, 4, 8, true, EAchSortCategory.Beginner, 7),
			new Achievement(8, "Total Shutouts",EAchievements.TotalUserTeamPitchingShutouts,	1, 4, 10, false, EAchSortCategory.Beginner, 8),
			new Achievement(9, "Wins",EAchievements.TotalUserWins,								20, 40, 75, false, EAchSortCategory.Advanced, 0),
			new Achievement(10, "Homers in a Game",EAchievements.TotalTeamHRsInAGame,			4, 5, 6, true, EAchSortCategory.Advanced, 1),
			new Achievement(11, "Steals in a Game",EAchievements.TotalTeamSBsInAGame,			2, 5, 8, true, EAchSortCategory.Advanced, 2),
			new Achievement(12, "Total Triples",EAchievements.TotalUserTeamTriples,				10, 25, 50, true, EAchSortCategory.Advanced, 3),
			new Achievement(13, "Total Sacrifices",EAchievements.TotalUserTeamSacrifices,		50, 100, 250, true, EAchSortCategory.Advanced, 4),
			new Achievement(14, "Total Complete Games",EAchievements.TotalUserTeamCompleteGames,5, 15, 30, false, EAchSortCategory.Advanced, 5),
			new Achievement(15, "Total Times Hit By Pitch",EAchievements.TotalUserTeamHitByPitches,10, 25, 50, false, EAchSortCategory.Advanced, 6),
			new Achievement(16, "Total Quality Starts",EAchievements.TotalUserTeamPitchingQualityStarts, 50, 100, 175, false, EAchSortCategory.Advanced, 7),
			new Achievement(17, "Longest Win Streak",EAchievements.LongestUserWinStreak, 		4, 7, 10, false, EAchSortCategory.Advanced, 8),
			new Achievement(18, "Wins",EAchievements.TotalUserWins,								100, 175, 250, false, EAchSortCategory.Expert, 0),
			new Achievement(19, "Triples in a Game",EAchievements.TotalTeamTriplesInAGame,		1, 2, 3, true, EAchSortCategory.Expert, 1),
			new Achievement(20, "Hits by one Player",EAchievements.CareerHitsByAPlayer,			50, 100, 250, true, EAchSortCategory.Expert, 2),
			new Achievement(21, "Homers by one Player",EAchievements.CareerHRsByAPlayer,		25, 50, 100, true, EAchSortCategory.Expert, 3),
			new Achievement(22, "RBIs by one Player",EAchievements.CareerRBIsByAPlayer,			50, 100, 200, true, EAchSortCategory.Expert, 4),
			new Achievement(23, "Strikeouts by one Pitcher",EAchievements.CareerPitchingStrikeoutsByAPlayer, 50, 100, 250, true, EAchSortCategory.Expert, 5),
			new Achievement(24, "Total Shutouts",EAchievements.TotalUserTeamPitchingShutouts,	10, 25, 50, true, EAchSortCategory.Expert, 6),
			new Achievement(25, "Total Saves",EAchievements.TotalUserTeamPitchingSaves,			30, 60, 100, true, EAchSortCategory.Expert, 7),
			new Achievement(26, "Total Outfield Assists",EAchievements.TotalUserTeamOutfieldAssists, 20, 40, 75, true, EAchSortCategory.Expert, 8)
		};
	/// <summary>
	/// Set once during static initialization. Static initializers run in textual order, so this
	/// line must stay below Items, and later additions to Items would not change it.
	/// </summary>
	public static int MAX_ACHIEVEMENTS = Items.Count;
	
	/// <summary>
	/// Evaluates only achievements flagged bCheckAfterEveryInning, passing bGameInProgress as true
	/// so some totals include the current game. strAchievement ends up holding the name of the last
	/// upgraded achievement in list order, and iCount holds the number of upgrades. Both stay null
	/// and 0 when nothing rose.
	/// </summary>
	public static bool UpdateAllUserAchievementLevelsAtEndOfInning(GameData gameData, bool bUserIsHomeTeam, out string strAchievement, out int iCount)
	{
		int i;
		bool bSomethingChanged = false;
		
		strAchievement = null;
		iCount = 0;
		
		for(i = 0; i < MAX_ACHIEVEMENTS; i++)
		{
			if(Items[i].bCheckAfterEveryInning)
			{
				EUserAchievementLevel currAchievementLevel = AppManager.Instance.StorageManager.UserData.UserAchievementData.GetLevelUnlocked(Items[i].ID);
				EUserAchievementLevel updatedAchievementLevel = GetUpdatedLevelForUserAchievement(Items[i], gameData, bUserIsHomeTeam, true);
				// Relies on the enum's numeric order ranking higher levels above lower ones. A
				// lower computed level leaves the stored level unchanged, so levels never drop.
				if(updatedAchievementLevel > currAchievementLevel)
				{
					AppManager.Instance.StorageManager.UserData.UserAchievementData.SetLevelUnlocked(Items[i].ID, updatedAchievementLevel);
					bSomethingChanged = true;
					strAchievement = Items[i].NameID;
					iCount++;
				}
			}
		}

		if(bSomethingChanged == true)
		{
			// Saves achievement data only when at least one level rose.
			AppManager.Instance.StorageManager.SaveUserAchievementData(null);
		} 
		return bSomethingChanged;
	}
	
	/// <summary>
	/// Checks every achievement with bGameInProgress set to false, so running totals come from
	/// stored data only. Unlike the inning pass, it does not save achievement data itself.
	/// </summary>
	public static bool UpdateUserAchievementDataAtEndOfGame(GameData gameData, bool bUserIsHomeTeam, out string strAchievement, out int iCount)
	{
		int i;
		bool bSomethingChanged = false;
		
		strAchievement = null;
		iCount = 0;

		for(i = 0; i < MAX_ACHIEVEMENTS; i++)
		{
			EUserAchievementLevel currAchievementLevel = AppManager.Instance.StorageManager.UserData.UserAchievementData.GetLevelUnlocked(Items[i].ID);
			EUserAchievementLevel updatedAchievementLevel = GetUpdatedLevelForUserAchievement(Items[i], gameData, bUserIsHomeTeam, false);
			if(updatedAchievementLevel > currAchievementLevel)
			{
				AppManager.Instance.StorageManager.UserData.UserAchievementData.SetLevelUnlocked(Items[i].ID, updatedAchievementLevel);
				bSomethingChanged = true;
				strAchievement = Items[i].NameID;
				iCount++;
			}
		}
		return bSomethingChanged;
	}

	/// <summary>
	/// Counts achievements whose unlocked level differs from their collected level. Each
	/// achievement counts at most once, however many levels it is behind.
	/// </summary>
	public static int HowManyDoesUserHaveUncollected()
	{
		int iUncollectedBoostCount = 0;
		for(int i = 0; i < MAX_ACHIEVEMENTS; i++)
		{
			EUserAchievementLevel curUnlockedLevel = AppManager.Instance.StorageManager.UserData.UserAchievementData.GetLevelUnlocked(Items[i].ID);
			EUserAchievementLevel curCollectedLevel = AppManager.Instance.StorageManager.UserData.UserAchievementData.GetLevelCollected(Items[i].ID);
			if(curUnlockedLevel != curCollectedLevel)
			{
				iUncollectedBoostCount++;
			}
		}
		return iUncollectedBoostCount;
	}
	
	/// <summary>
	/// Gets the user achievement value.
	/// </summary>
	/// <returns>The user achievement value.</returns>
	/// <param name="achievement">Achievement.</param>
	/// <param name="gameData">Game data.</param>
	/// <param name="bUserIsHomeTeam">If set to <c>true</c> b user is home team.</param>
	/// <param name="bGameInProgress">If set to <c>true</c> b game in progress.</param>
	private static EUserAchievementLevel GetUpdatedLevelForUserAchievement(Achievement achievement, GameData gameData, bool bUserIsHomeTeam, bool bGameInProgress)
	{
		// Starts at None, which is returned whenever the value is below the Bronze threshold.
		EUserAchievementLevel newAchievementLevel = EUserAchievementLevel.None;
		// Career data from storage: the user's win/loss record, accumulated team stats and
		// per-player stats.
		UserStatData userStats = AppManager.Instance.StorageManager.UserData.UserStatData;
		Stats userTeamStats = AppManager.Instance.StorageManager.UserData.ForTeamStats;
		DictionaryOfStats userPlayerStats = AppManager.Instance.StorageManager.UserData.PlayerStats;
		Stats gameTeamStats;
		TeamData teamData;
		// Picks the user's side of the current game for in-game counts and player lookups.
		if(bUserIsHomeTeam)
		{
			gameTeamStats = gameData.HomeTeam.TeamStats;
			teamData = gameData.HomeTeam;
		}
		else
		{
			gameTeamStats = gameData.VisitingTeam.TeamStats;
			teamData = gameData.VisitingTeam;
		}

		int achValue = 0;
		
		switch(achievement.Type)
		{
		case EAchievements.TotalUserWins:
			achValue = userStats.OverallWins;
			break;
		case EAchievements.TotalUserGamesPlayed:
			// Games played is derived as wins plus losses; no separate counter is read.
			achValue = userStats.OverallWins + userStats.OverallLosses;
			break;
		case EAchievements.TotalUserTeamRunsScored:
			achValue = userTeamStats.Get (EStats.Runs);
			if(bGameInProgress == true)
			{
				// During a game, the current game's runs are added to the stored total; at game
				// end only the stored total is read.
				achValue += gameTeamStats.Get(EStats.Runs);
			}
			break;
		case EAchievements.TotalUserTeamPitchingShutouts:
			// Shutouts, complete games and saves read only stored totals, even when evaluated
			// mid-game.
			achValue = userTeamStats.Get (EStats.Shutouts);
			break;
		case EAchievements.TotalUserTeamSacrifices:
			achValue = userTeamStats.Get (EStats.SacrificeFlies) + userTeamStats.Get (EStats.SacrificeBunts);
			if(bGameInProgress == true)
			{
				achValue += gameTeamStats.Get(EStats.SacrificeFlies) + gameTeamStats.Get(EStats.SacrificeBunts);
			}
			break;
		case EAchievements.TotalUserTeamCompleteGames:
			achValue = userTeamStats.Get (EStats.CompleteGames);
			break;
		case EAchievements.TotalUserTeamTriples:
			achValue = userTeamStats.Get (EStats.Triples);
			if(bGameInProgress == true)
			{
				// Example for Total Triples, which is checked each inning: 8 stored plus 2 this
				// game gives 10, which reaches its Bronze threshold of 10.
				achValue += gameTeamStats.Get (EStats.Triples);
			}
			break;
		case EAchievements.TotalUserTeamOutfieldAssists:
			achValue = userTeamStats.Get (EStats.OutfieldAssists);
			if(bGameInProgress == true)
			{
				achValue += gameTeamStats.Get (EStats.OutfieldAssists);
			}
			break;
		case EAchievements.TotalUserTeamHitByPitches:
			achValue = userTeamStats.Get (EStats.HitByPitches);
			if(bGameInProgress == true)
			{
				achValue += gameTeamStats.Get (EStats.HitByPitches);
			}
			break;
		case EAchievements.TotalUserTeamPitchingQualityStarts:
			achValue = userTeamStats.Get (EStats.QualityStarts);
			if(bGameInProgress == true)
			{
				achValue += gameTeamStats.Get (EStats.QualityStarts);
			}
			break;
		case EAchievements.TotalUserTeamPitchingSaves:
			achValue = userTeamStats.Get (EStats.Saves);
			break;
		case EAchievements.TotalTeamHitsInAGame:
			// Per-game achievements read only the current game's team stats, so each game starts
			// counting again from zero.
			achValue = gameTeamStats.Get (EStats.Hits);
			break;
		case EAchievements.TotalTeamHRsInAGame:
			achValue = gameTeamStats.Get (EStats.HomeRuns);
			break;
		case EAchievements.TotalTeamDoublesInAGame:
			achValue = gameTeamStats.Get (EStats.Doubles);
			break;
		case EAchievements.TotalTeamTriplesInAGame:
			achValue = gameTeamStats.Get (EStats.Triples);
			break;
		case EAchievements.TotalTeamRunsInAGame:
			achValue = gameTeamStats.Get (EStats.Runs);
			break;
		case EAchievements.TotalTeamWalksInAGame:
			achValue = gameTeamStats.Get (EStats.Walks);
			break;
		case EAchievements.TotalTeamSBsInAGame:
			achValue = gameTeamStats.Get (EStats.StolenBases);
			break;
		case EAchievements.LongestUserWinStreak:
			achValue = userStats.OverallStreak;
			break;
		case EAchievements.CareerHitsByAPlayer:
			// Mid-game the user's team data is passed to the helper; at game end null is passed
			// instead.
			if(bGameInProgress == true)
			{
				achValue = BaseballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.Hits, userPlayerStats, teamData);
			}
			else
			{
				achValue = BaseballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.Hits, userPlayerStats, null);
			}
			break;
		case EAchievements.CareerHRsByAPlayer:
			if(bGameInProgress == true)
			{
				achValue = BaseballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.HomeRuns, userPlayerStats, teamData);
			}
			else
			{
				achValue = BaseballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.HomeRuns, userPlayerStats, null);
			}
			break;
		case EAchievements.CareerRBIsByAPlayer:
			if(bGameInProgress == true)
			{
				achValue = BaseballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.RBIs, userPlayerStats, teamData);
			}
			else
			{
				achValue = BaseballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.RBIs, userPlayerStats, null);
			}
			break;
		case EAchievements.CareerPitchingStrikeoutsByAPlayer:
			if(bGameInProgress == true)
			{
				achValue = BaseballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.PitchingStrikeouts, userPlayerStats, teamData);
			}
			else
			{
				achValue = BaseballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.PitchingStrikeouts, userPlayerStats, null);
			}
			break;
		// Unlisted types leave the value at 0, which yields None unless the Bronze threshold is 0
		// or less.
		default:
			break;
		} 
		
		// Reports the raw value to the Android game services wrapper on every evaluation. This
		// happens before the level is computed and whether or not the level changes.
		ASocial_Wrapper.Instance.AndroidGameServices.UpdateAchievementIncremental(achievement, achValue);

		// Thresholds are tested Gold first. For example, Advanced Wins (20/40/75) with 45 wins
		// fails 75, passes 40 and yields Silver.
		if(achValue >= achievement.iNeededForGold) 
		{
			newAchievementLevel = EUserAchievementLevel.Gold;
		}
		else if(achValue >= achievement.iNeededForSilver)
		{
			newAchievementLevel = EUserAchievementLevel.Silver;
		}
		else if(achValue >= achievement.iNeededForBronze)
		{
			newAchievementLevel = EUserAchievementLevel.Bronze;
		}
		return newAchievementLevel;
	}
}
