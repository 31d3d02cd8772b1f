/*
 * Decides and applies in-game pitching and pinch-hitting choices for the game reached through
 * AppManager.Instance.ActiveGame, and tracks which pitchers stand to earn a win, loss, save, hold
 * or blown save. Fatigue comes from innings pitched in the current outing and the pitcher's role;
 * it feeds the rating modifiers, the fatiguing test and the simulated relief decision. Relief
 * candidates are taken from fixed roster slots in an order that depends on the stage of the game,
 * skipping anyone already used. ManualPutInNewPitcher commits a change by updating the team's
 * pitcher, used list, box score order and win/save bookkeeping. The string "-1" marks "no pitcher"
 * in the potential win/loss/save fields and box score slots, and nearly every method reads the
 * inning half to decide which team is pitching or batting.
 */
using UnityEngine;

using Zenmetor.Localization;






public partial class BaseballSim : MonoBehaviour
{
	/// <summary>
	/// Receives the scores from before a change and compares them with the scoreboard's current
	/// scores, to see whether a team just took the lead or the game just became tied. Example:
	/// incoming visitors 2, home 3, and the scoreboard now shows visitors 4; 2 &lt;= 3 and 4 &gt;
	/// 3, so the visitors took the lead and the first branch runs. If no team took the lead and the
	/// score is not tied, nothing changes.
	/// </summary>
	private void UpdatePotentialWinningLosingAndSavePitcherStatusForScoreChange(int iIncomingVisScore, int iIncomingHomeScore)
	{
		string sVisPitcherID;
		string sHomePitcherID;
		PlayerData visPlayerData;
		
		if ((iIncomingVisScore <= iIncomingHomeScore) && (AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore > iIncomingHomeScore))
		{
			sVisPitcherID = AppManager.Instance.ActiveGame.VisitingTeam.Pitcher;
			sHomePitcherID = AppManager.Instance.ActiveGame.HomeTeam.Pitcher;
			visPlayerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(sVisPitcherID);
			
			// A starter becomes the potential winner only after 5 or more innings in this outing,
			// unless either shortened game mode is on; otherwise the visitors'
			// PotentialWinningPitcher keeps whatever it held before.
			if (visPlayerData.PlayerPosition != EPlayerPosition.Starter || AppManager.Instance.ActiveGame.VisitingTeam.CurrentPitcherInningsPitched >= 5 || AppManager.Instance.ActiveGame.ShortGameLength || AppManager.Instance.ActiveGame.QuickBonusGameLength)
			{
				AppManager.Instance.ActiveGame.VisitingTeam.PotentialWinningPitcher = sVisPitcherID;
			}
			AppManager.Instance.ActiveGame.VisitingTeam.PotentialLosingPitcher = "-1";
			AppManager.Instance.ActiveGame.VisitingTeam.PotentialSavePitcher = "-1";
			AppManager.Instance.ActiveGame.HomeTeam.PotentialWinningPitcher = "-1";
			AppManager.Instance.ActiveGame.HomeTeam.PotentialLosingPitcher = sHomePitcherID;
			
			// A home pitcher who was in line for a save has lost the lead, so a blown save is
			// counted for both the player and the team before the save slot is cleared.
			if (AppManager.Instance.ActiveGame.HomeTeam.PotentialSavePitcher != "-1")
			{
				AppManager.Instance.ActiveGame.HomeTeam.PlayerStats.AddTo(AppManager.Instance.ActiveGame.HomeTeam.PotentialSavePitcher, EStats.BlownSaves, 1);
				AppManager.Instance.ActiveGame.HomeTeam.TeamStats.AddTo(EStats.BlownSaves, 1);
			}
			AppManager.Instance.ActiveGame.HomeTeam.PotentialSavePitcher = "-1";
		}
		else if ((iIncomingHomeScore <= iIncomingVisScore) && (AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore > iIncomingVisScore))
		{
			sVisPitcherID = AppManager.Instance.ActiveGame.VisitingTeam.Pitcher;
			sHomePitcherID = AppManager.Instance.ActiveGame.HomeTeam.Pitcher;
			PlayerData homePlayerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(sHomePitcherID);
			
			// Same rule as for the visitors: a starter qualifies for the win only after 5 innings
			// unless a shortened game mode is on.
			if (homePlayerData.PlayerPosition != EPlayerPosition.Starter || AppManager.Instance.ActiveGame.HomeTeam.CurrentPitcherInningsPitched >= 5 || AppManager.Instance.ActiveGame.ShortGameLength || AppManager.Instance.ActiveGame.QuickBonusGameLength)
			{
				AppManager.Instance.ActiveGame.HomeTeam.PotentialWinningPitcher = sHomePitcherID;				
			}
			AppManager.Instance.ActiveGame.HomeTeam.PotentialLosingPitcher = "-1";
			AppManager.Instance.ActiveGame.HomeTeam.PotentialSavePitcher = "-1";
			AppManager.Instance.ActiveGame.VisitingTeam.PotentialWinningPitcher = "-1";
			AppManager.Instance.ActiveGame.VisitingTeam.PotentialLosingPitcher = sVisPitcherID;
			
			// The visitors' save candidate has lost the lead, so the blown save is charged to
			// player and team before the slot is cleared.
			if (AppManager.Instance.ActiveGame.VisitingTeam.PotentialSavePitcher != "-1")
			{
				AppManager.Instance.ActiveGame.VisitingTeam.PlayerStats.AddTo(AppManager.Instance.ActiveGame.VisitingTeam.PotentialSavePitcher, EStats.BlownSaves, 1);
				AppManager.Instance.ActiveGame.VisitingTeam.TeamStats.AddTo(EStats.BlownSaves, 1);
			}
			AppManager.Instance.ActiveGame.VisitingTeam.PotentialSavePitcher = "-1";
		}
		else if (AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore == AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore)
		{
			// A tie removes every potential winner and loser on both sides, and any pending save
			// candidate on either side is charged a blown save.
			AppManager.Instance.ActiveGame.VisitingTeam.PotentialWinningPitcher = "-1";
			AppManager.Instance.ActiveGame.VisitingTeam.PotentialLosingPitcher = "-1";
			
			if (AppManager.Instance.ActiveGame.VisitingTeam.PotentialSavePitcher != "-1")
			{
				AppManager.Instance.ActiveGame.VisitingTeam.PlayerStats.AddTo(AppManager.Instance.ActiveGame.VisitingTeam.PotentialSavePitcher, EStats.BlownSaves, 1);
				AppManager.Instance.ActiveGame.VisitingTeam.TeamStats.AddTo(EStats.BlownSaves, 1);
			}
			AppManager.Instance.ActiveGame.VisitingTeam.PotentialSavePitcher = "-1";
			
			AppManager.Instance.ActiveGame.HomeTeam.PotentialWinningPitcher = "-1";
			AppManager.Instance.ActiveGame.HomeTeam.PotentialLosingPitcher = "-1";
			
			if (AppManager.Instance.ActiveGame.HomeTeam.PotentialSavePitcher != "-1")
			{
				AppManager.Instance.ActiveGame.HomeTeam.PlayerStats.AddTo(AppManager.Instance.ActiveGame.HomeTeam.PotentialSavePitcher, EStats.BlownSaves, 1);
				AppManager.Instance.ActiveGame.HomeTeam.TeamStats.AddTo(EStats.BlownSaves, 1);
			}
			AppManager.Instance.ActiveGame.HomeTeam.PotentialSavePitcher = "-1";
		}
	}

	/// <summary>
	/// Marks the fielding team's current pitcher as the potential save pitcher when the situation
	/// qualifies. The inning half must already be set, because it picks the team; the runner count
	/// comes from ActiveGame.ManOnBase for bases 1 to 3.
	/// </summary>
	private void UpdatePotentialSavePitcherForScoreAndMenOnBase()
	{
		TeamData teamDataBehind;
		int iRunDeficit;
		
		// First figure out who the losing team is
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			// In the top half the home team is fielding, so its margin over the visitors is taken;
			// in every other half the visitors' margin is used. A positive value means the chosen
			// team leads.
			teamDataBehind = AppManager.Instance.ActiveGame.HomeTeam;			
			iRunDeficit = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
		}
		else
		{
			teamDataBehind = AppManager.Instance.ActiveGame.VisitingTeam;			
			iRunDeficit = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;			
		}

		// Qualifies only when that team leads, a different pitcher already holds its potential
		// win, and the half inning still has outs left.
		if (iRunDeficit > 0 && teamDataBehind.PotentialWinningPitcher != "-1" && teamDataBehind.PotentialWinningPitcher != teamDataBehind.Pitcher && AppManager.Instance.ActiveGame.Scoreboard.Outs < 3)
		{
			int iTeamManOnBaseCount = 0;
			
			if (AppManager.Instance.ActiveGame.ManOnBase(1))
			{
				iTeamManOnBaseCount++;
			}
			if (AppManager.Instance.ActiveGame.ManOnBase(2))
			{
				iTeamManOnBaseCount++;
			}
			if (AppManager.Instance.ActiveGame.ManOnBase(3))
			{
				iTeamManOnBaseCount++;
			}
			// The lead must be no more than the runners plus two. Example: a lead of 4 with 2 on
			// gives 2 + 2 >= 4, so the current pitcher becomes the save candidate; a lead of 5
			// with the same runners does not.
			if (iTeamManOnBaseCount + 2 >= iRunDeficit)				
			{
				teamDataBehind.PotentialSavePitcher = teamDataBehind.Pitcher;
			}	
		}
	}
	
	public void UpdateEndOfGamePlayerStats()
	{
		// Passes straight through to the active game's end-of-game stat update.
		AppManager.Instance.ActiveGame.UpdateEndOfGamePlayerStatsForGivenGame();
	}
	
	/// <summary>
	/// Returns true when the pitching team's pitcher is fatiguing or struggling, or the game is in
	/// late innings. With the default argument the answer is forced to false when no unused
	/// reliever exists for this stage; passing true skips that check.
	/// </summary>
	public bool ShouldUserGetChoiceForReliefPitcher(bool bAllowTrueIfNoReliefPitchers = false)
	{
		bool bUserShouldGetChoiceForReliefPitcher = false;
		
		TeamData teamDataPitching;
		bool bLateInnings;
		// In the middle of an inning the visitors are about to pitch; in every other half the home
		// team is treated as pitching. The late-innings cutoff is one lower for home, which
		// matches GetIDForChangePitcher counting the home team one inning ahead.
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Middle)
		{
			teamDataPitching = AppManager.Instance.ActiveGame.VisitingTeam;
			bLateInnings = (AppManager.Instance.ActiveGame.Scoreboard.Inning > 7);
		}
		else
		{
			teamDataPitching = AppManager.Instance.ActiveGame.HomeTeam;
			bLateInnings = (AppManager.Instance.ActiveGame.Scoreboard.Inning > 6);
		}
		
		if (IsPitcherOnTeamFatiguing(teamDataPitching) || IsPitcherOnTeamStruggling(teamDataPitching))
		{
			bUserShouldGetChoiceForReliefPitcher = true;
		}
		
		if (bLateInnings)
		{
		   bUserShouldGetChoiceForReliefPitcher = true;
		}
		
		// GetIDForChangePitcher(true) returns null when every candidate for this stage of the game
		// has already been used.
		if (bUserShouldGetChoiceForReliefPitcher && !bAllowTrueIfNoReliefPitchers && GetIDForChangePitcher(true) == null)
		{
			bUserShouldGetChoiceForReliefPitcher = false;
		}
		
		return bUserShouldGetChoiceForReliefPitcher;				
	}
	
	public bool ShouldUserGetChoiceForEnergyBar()
	{
		// Same test without requiring an available reliever, so it can be true even when no
		// candidate is left for this stage.
		return ShouldUserGetChoiceForReliefPitcher(true);
	}

	/// <summary>
	/// Simulated manager choice: returns true when the first available reliever's rating-only
	/// weight beats the current pitcher's weight after the fatigue and performance offsets.
	/// Example: current weight 25, Fading -6 and performance +4 give 23; a reliever weighing 24 is
	/// chosen, while one weighing 23 is not, because the comparison is strict.
	/// </summary>
	public bool SimulateDecisionForReliefPitcherChoice()
	{
		TeamData teamDataPitching;
		bool bLateInnings;
		PlayerData playerDataForCurrentPitcherOnTeam;
		
		bool bUserShouldProcessNewPitcher = false;
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Middle)
		{
			teamDataPitching = AppManager.Instance.ActiveGame.VisitingTeam;
			bLateInnings = (AppManager.Instance.ActiveGame.Scoreboard.Inning > 7);
			playerDataForCurrentPitcherOnTeam = AppManager.Instance.StorageManager.PlayerDataList.getByID(teamDataPitching.Pitcher);
		}
		else
		{
			teamDataPitching = AppManager.Instance.ActiveGame.HomeTeam;
			bLateInnings = (AppManager.Instance.ActiveGame.Scoreboard.Inning > 6);
			playerDataForCurrentPitcherOnTeam = AppManager.Instance.StorageManager.PlayerDataList.getByID(teamDataPitching.Pitcher);
		}
		
		// In the shortened game modes a pitcher who has not yet completed an inning is never
		// replaced.
		if (AppManager.Instance.ActiveGame.ShortGameLength || AppManager.Instance.ActiveGame.QuickBonusGameLength)
		{
			if (teamDataPitching.CurrentPitcherInningsPitched <= 0)
			{
				return false;
			}
		}

		int pitcherQualityWeightForCurrent = GetPitcherQualityWeightBasedOnlyOnRatings(playerDataForCurrentPitcherOnTeam);
		
		EPitcherFatigue pitcherFatigue = GetPitcherFatigueForTeamsCurrentPitcher(teamDataPitching);
		pitcherQualityWeightForCurrent += GetOffsetToPitcherQualityWeightBasedOnFatigue(pitcherFatigue);
		
		pitcherQualityWeightForCurrent += GetOffsetToPitcherQualityWeightBasedOnGamePerformanceSoFar(teamDataPitching, bLateInnings);
		
		// Only the first candidate is compared, and that reliever is judged on ratings alone,
		// without fatigue or performance offsets.
		string sIDForChangePitcher = GetIDForChangePitcher(true);
		if (sIDForChangePitcher != null)
		{
			PlayerData playerDataForCurrentPitcherOnTeam2 = AppManager.Instance.StorageManager.PlayerDataList.getByID(sIDForChangePitcher);
			
			int pitcherQualityWeightForCurrent2 = GetPitcherQualityWeightBasedOnlyOnRatings(playerDataForCurrentPitcherOnTeam2);
			if (pitcherQualityWeightForCurrent2 > pitcherQualityWeightForCurrent)
			{
				bUserShouldProcessNewPitcher = true;
			}			
		}
		
		
		// Also false when no reliever is available.
		return bUserShouldProcessNewPitcher;		
	}
	
	/// <summary>
	/// Stuff counts double. Example: arm 5, control 6 and stuff 7 give 14 + 5 + 6 = 25.
	/// </summary>
	private int GetPitcherQualityWeightBasedOnlyOnRatings(PlayerData playerDataPitcher)
	{
		int speed = playerDataPitcher.ArmRating;
		int control = playerDataPitcher.ControlRating;
		int stuff = playerDataPitcher.StuffRating;
		int pitcherQualityWeight = (stuff * 2) + speed + control;
		
		return pitcherQualityWeight;
	}
	
	private int GetOffsetToPitcherQualityWeightBasedOnFatigue(EPitcherFatigue fatigue)
	{
		// Strong, and any level not listed, gives 0; the penalties grow from -2 for Tiring to -35
		// for Dying.
		int offset = 0;
		if (fatigue == EPitcherFatigue.Tiring)
		{
			offset = -2;
		}
		else if (fatigue == EPitcherFatigue.Fading)
		{
			offset = -6;
		}
		else if (fatigue == EPitcherFatigue.Drained)
		{
			offset = -10;
		}
		else if (fatigue == EPitcherFatigue.Exhausted)
		{
			offset = -18;
		}
		else if (fatigue == EPitcherFatigue.Dying)
		{
			offset = -35;
		}
		
		return offset;
	}

	/// <summary>
	/// Starters get an offset only between 4 and 8 innings pitched inclusive: two points per inning
	/// minus four per run, so 6 innings with 2 runs gives 12 - 8 = 4. Relievers get innings minus
	/// twice the runs.
	/// </summary>
	private int GetOffsetToPitcherQualityWeightBasedOnGamePerformanceSoFar(TeamData teamData, bool bLateInnings)
	{
		int offset = 0;
		
		PlayerData playerDataPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(teamData.Pitcher);
		
		if (playerDataPitcher.PlayerPosition == EPlayerPosition.Starter)
		{
			if (teamData.CurrentPitcherInningsPitched >= 4 && teamData.CurrentPitcherInningsPitched < 9)
			{
				offset = (teamData.CurrentPitcherInningsPitched * 2) - (teamData.CurrentPitcherRunsAllowed * 4);
			}
		}
		else
		{
			// Exactly one inning with one run is treated as neutral, instead of the formula's -1.
			if (teamData.CurrentPitcherInningsPitched == 1 && teamData.CurrentPitcherRunsAllowed == 1)
			{
				offset = 0;
			}
			else
			{
				offset = teamData.CurrentPitcherInningsPitched - (teamData.CurrentPitcherRunsAllowed * 2);
			}
		}
		
		// Late in the game a positive offset is cut to 80 percent using integer division, so 4
		// becomes 32 / 10 = 3 and 1 becomes 0. Negative offsets are not scaled.
		if (bLateInnings && offset > 0)
		{
			offset *= 8;
			offset /= 10;
		}
		
		return offset;
	}
		
	
	/// <summary>
	/// Starters are struggling when runs allowed reach 4, or, after more than 5 innings, reach
	/// innings minus one; 7 innings with 6 runs qualifies, 7 with 5 does not. Relievers are
	/// struggling once they have allowed any run and the runs are at least the innings pitched, so
	/// 1 run in 0 innings qualifies.
	/// </summary>
	public bool IsPitcherOnTeamStruggling(TeamData teamData)
	{
		bool bPitcherIsStruggling = false;
		
		PlayerData playerDataPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(teamData.Pitcher);
		
		if (playerDataPitcher.PlayerPosition == EPlayerPosition.Starter)
		{
			int iMinRunMarginIfLosing;
			if (teamData.CurrentPitcherInningsPitched > 5)
			{
				iMinRunMarginIfLosing = (teamData.CurrentPitcherInningsPitched - 1);
			}
			else
			{
				iMinRunMarginIfLosing = 4;
			}
			
			if (teamData.CurrentPitcherRunsAllowed >= iMinRunMarginIfLosing)
			{
				bPitcherIsStruggling = true;
			}
		}
		else
		{
			if (teamData.CurrentPitcherRunsAllowed > 0 && teamData.CurrentPitcherRunsAllowed >= teamData.CurrentPitcherInningsPitched)
			{
				bPitcherIsStruggling = true;
			}			
		}
		
		return bPitcherIsStruggling;
	}
	
	public bool IsPitcherOnTeamFatiguing(TeamData teamData)
	{
		bool bPitcherIsFatiguing = false;

		EPitcherFatigue fatigue = GetPitcherFatigueForTeamsCurrentPitcher(teamData);
		// Any level other than Strong counts as fatiguing, including Tiring.
		if (fatigue != EPitcherFatigue.Strong)
		{
			bPitcherIsFatiguing = true;
		}
		
		return bPitcherIsFatiguing;
	}
	
	/// <summary>
	/// Maps innings pitched in the current outing to a fatigue level, using a table for each role;
	/// zero innings is always Strong, and positions other than the three relief roles use the
	/// starter table. Example: a long reliever at 3 innings is Drained, skipping Fading, while a
	/// short reliever is already Fading after 1 inning.
	/// </summary>
	public EPitcherFatigue GetPitcherFatigueForTeamsCurrentPitcher(TeamData teamData)
	{
		EPitcherFatigue fatigue = EPitcherFatigue.Strong;
		
		PlayerData playerDataPitcher = AppManager.Instance.StorageManager.PlayerDataList.getByID(teamData.Pitcher);
		
		switch (playerDataPitcher.PlayerPosition)
		{
		case EPlayerPosition.Starter:
		default:
			// Starters stay Strong through 5 innings.
			if (teamData.CurrentPitcherInningsPitched == 6)
			{
				fatigue = EPitcherFatigue.Tiring;
			}
			else if (teamData.CurrentPitcherInningsPitched == 7)
			{
				fatigue = EPitcherFatigue.Fading;
			}
			else if (teamData.CurrentPitcherInningsPitched == 8)
			{
				fatigue = EPitcherFatigue.Drained;
			}
			else if (teamData.CurrentPitcherInningsPitched >= 9 && teamData.CurrentPitcherInningsPitched <= 10)
			{
				fatigue = EPitcherFatigue.Exhausted;
			}
			else if (teamData.CurrentPitcherInningsPitched > 10)
			{
				fatigue = EPitcherFatigue.Dying;
			}
			break;
		case EPlayerPosition.LongRelief:
			if (teamData.CurrentPitcherInningsPitched == 2)
			{
				fatigue = EPitcherFatigue.Tiring;
			}
			else if (teamData.CurrentPitcherInningsPitched == 3)
			{
				fatigue = EPitcherFatigue.Drained;
			}
			else if (teamData.CurrentPitcherInningsPitched >= 4 && teamData.CurrentPitcherInningsPitched <= 5)
			{
				fatigue = EPitcherFatigue.Exhausted;
			}
			else if (teamData.CurrentPitcherInningsPitched > 5)
			{
				fatigue = EPitcherFatigue.Dying;
			}
			break;
		case EPlayerPosition.MiddleRelief:
			if (teamData.CurrentPitcherInningsPitched == 1)
			{
				fatigue = EPitcherFatigue.Tiring;
			}
			else if (teamData.CurrentPitcherInningsPitched == 2)
			{
				fatigue = EPitcherFatigue.Drained;
			}
			else if (teamData.CurrentPitcherInningsPitched == 3)
			{
				fatigue = EPitcherFatigue.Exhausted;
			}
			else if (teamData.CurrentPitcherInningsPitched > 3)
			{
				fatigue = EPitcherFatigue.Dying;
			}
			break;
		case EPlayerPosition.ShortRelief:
			if (teamData.CurrentPitcherInningsPitched == 1)
			{
				fatigue = EPitcherFatigue.Fading;
			}
			else if (teamData.CurrentPitcherInningsPitched == 2)
			{
				fatigue = EPitcherFatigue.Exhausted;
			}
			else if (teamData.CurrentPitcherInningsPitched > 2)
			{
				fatigue = EPitcherFatigue.Dying;
			}
			break;
		}
		
		return fatigue;
	}
	
	/// <summary>
	/// Returns the localized name of the current pitcher's fatigue level, looked up with the
	/// level's name as the key; unlisted levels fall back to "Strong".
	/// </summary>
	public string GetPitcherFatigueLevelString(TeamData teamData)
	{
		string sPitcherFatigueLevel;
		
		EPitcherFatigue fatigue = GetPitcherFatigueForTeamsCurrentPitcher(teamData);
		
		switch (fatigue)
		{
		case EPitcherFatigue.Strong:
		default:
			sPitcherFatigueLevel = Strings.GetString("Strong");
			break;
		case EPitcherFatigue.Tiring:
			sPitcherFatigueLevel = Strings.GetString("Tiring");
			break;
		case EPitcherFatigue.Fading:
			sPitcherFatigueLevel = Strings.GetString("Fading");
			break;
		case EPitcherFatigue.Drained:
			sPitcherFatigueLevel = Strings.GetString("Drained");
			break;
		case EPitcherFatigue.Exhausted:
			sPitcherFatigueLevel = Strings.GetString("Exhausted");
			break;
		case EPitcherFatigue.Dying:
			sPitcherFatigueLevel = Strings.GetString("Dying");
			break;
		}
		
		return sPitcherFatigueLevel;
	}
	
	/// <summary>
	/// Arm drops only from Fading onward, since Tiring leaves it unchanged, and it is held at a
	/// minimum of 1. Example: arm 3 while Dying gives 0, which is raised to 1.
	/// </summary>
	public int GetModifiedArmRatingDueToCurrentPitcherFatigue(int iOriginalArmRating)
	{
		int iModifiedArmRating = iOriginalArmRating;
		
		TeamData teamDataPitching;
		// In the top half and at the end of an inning the home team is treated as pitching; in the
		// other halves the visitors are.
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top || AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.End)
		{
			teamDataPitching = AppManager.Instance.ActiveGame.HomeTeam;
		}
		else
		{
			teamDataPitching = AppManager.Instance.ActiveGame.VisitingTeam;
		}
		
		EPitcherFatigue fatigue = GetPitcherFatigueForTeamsCurrentPitcher(teamDataPitching);
		if (fatigue == EPitcherFatigue.Fading)
		{
			iModifiedArmRating -= 1;
		}
		else if (fatigue == EPitcherFatigue.Drained)
		{
			iModifiedArmRating -= 2;
		}
		else if (fatigue == EPitcherFatigue.Exhausted)
		{
			iModifiedArmRating -= 2;
		}
		else if (fatigue == EPitcherFatigue.Dying)
		{
			iModifiedArmRating -= 3;
		}
		
		if (iModifiedArmRating < 1)
		{
			iModifiedArmRating = 1;
		}
		
		return iModifiedArmRating;
	}
	
	/// <summary>
	/// Control drops by 1, 2, 3, 5 and 8 from Tiring through Dying, with no lower bound, so a
	/// rating of 4 while Dying returns -4.
	/// </summary>
	public int GetModifiedControlRatingDueToCurrentPitcherFatigue(int iOriginalControlRating)
	{
		int iModifiedControlRating = iOriginalControlRating;
		
		TeamData teamDataPitching;
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top || AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.End)
		{
			teamDataPitching = AppManager.Instance.ActiveGame.HomeTeam;
		}
		else
		{
			teamDataPitching = AppManager.Instance.ActiveGame.VisitingTeam;
		}
		
		EPitcherFatigue fatigue = GetPitcherFatigueForTeamsCurrentPitcher(teamDataPitching);
		if (fatigue == EPitcherFatigue.Tiring)
		{
			iModifiedControlRating -= 1;
		}
		else if (fatigue == EPitcherFatigue.Fading)
		{
			iModifiedControlRating -= 2;
		}
		else if (fatigue == EPitcherFatigue.Drained)
		{
			iModifiedControlRating -= 3;
		}
		else if (fatigue == EPitcherFatigue.Exhausted)
		{
			iModifiedControlRating -= 5;
		}
		else if (fatigue == EPitcherFatigue.Dying)
		{
			iModifiedControlRating -= 8;
		}
		
		return iModifiedControlRating;
	}
	
	/// <summary>
	/// Adjusts a stuff rating by the gap between two division-rank offsets taken from the amount
	/// table, then clamps it to 1..9. Example: rank 0 gives offset 1 and rank 5 gives 5, so a
	/// rating of 6 becomes 6 - (5 - 1) = 2.
	/// </summary>
	private int GetModifiedInitialStuffRatingDueToHandicap(int iOriginalStuffRating)
	{
		int iModifiedInitialStuffRating = iOriginalStuffRating;

		int[] iArrayOfHomeTeamOffsetRanks = new int[] {-1, 1, 2, 3, 4, 5, 7, 8, 9, 10, 11, 12};
		int[] iArrayOfHomeTeamOffsetAmount = new int[] {1, 2, 3, 3, 4, 5, 6, 7, 8, 9, 9, 9};
		
		int visitingTeamDivisionRank;
		int homeTeamDivisionRank;

		// In the top half the two ranks are used as stored; in every other half they are swapped,
		// so which team plays which role in the formula follows the inning half.
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			visitingTeamDivisionRank = AppManager.Instance.ActiveGame.VisitingTeamDivisionRank;
			homeTeamDivisionRank = AppManager.Instance.ActiveGame.HomeTeamDivisionRank;			
		}
		else
		{
			homeTeamDivisionRank = AppManager.Instance.ActiveGame.VisitingTeamDivisionRank;
			visitingTeamDivisionRank = AppManager.Instance.ActiveGame.HomeTeamDivisionRank;			
		}
		
		int visitingTeamOffset;
		// A rank at or beyond the 12 table entries uses the largest offset, 9; both checks compare
		// against a length of 12.
		if (visitingTeamDivisionRank >= iArrayOfHomeTeamOffsetRanks.Length)
		{
			visitingTeamOffset = 9;
		}
		else
		{
			visitingTeamOffset = iArrayOfHomeTeamOffsetAmount[visitingTeamDivisionRank];
		}
		
		int homeTeamOffset;
		if (homeTeamDivisionRank >= iArrayOfHomeTeamOffsetAmount.Length)
		{
			homeTeamOffset = 9;
		}
		else
		{
			homeTeamOffset = iArrayOfHomeTeamOffsetAmount[homeTeamDivisionRank];
		}
		
		iModifiedInitialStuffRating -= (homeTeamOffset - visitingTeamOffset);
		
		if (iModifiedInitialStuffRating > 9)
		{
			iModifiedInitialStuffRating = 9;
		}
		else if (iModifiedInitialStuffRating < 1)
		{
			iModifiedInitialStuffRating = 1;
		}
		
		return iModifiedInitialStuffRating;
	}
	
	/// <summary>
	/// Stuff drops by 1, 2, 4, 8 and 10 as fatigue goes from Tiring to Dying.
	/// </summary>
	public int GetModifiedStuffRatingDueToCurrentPitcherFatigue(int iOriginalStuffRating)
	{
		int iModifiedStuffRating = iOriginalStuffRating;
		
		TeamData teamDataPitching;
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top || AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.End)
		{
			teamDataPitching = AppManager.Instance.ActiveGame.HomeTeam;
		}
		else
		{
			teamDataPitching = AppManager.Instance.ActiveGame.VisitingTeam;
		}
		
		EPitcherFatigue fatigue = GetPitcherFatigueForTeamsCurrentPitcher(teamDataPitching);
		if (fatigue == EPitcherFatigue.Tiring)
		{
			iModifiedStuffRating -= 1;
		}
		else if (fatigue == EPitcherFatigue.Fading)
		{
			iModifiedStuffRating -= 2;
		}
		else if (fatigue == EPitcherFatigue.Drained)
		{
			iModifiedStuffRating -= 4;
		}
		else if (fatigue == EPitcherFatigue.Exhausted)
		{
			iModifiedStuffRating -= 8;
		}
		else if (fatigue == EPitcherFatigue.Dying)
		{
			iModifiedStuffRating -= 10;
		}
		
		// The modified value is never above the original, so any result below zero ends up as 0.
		// Example: stuff 6 while Exhausted gives -2, which is returned as 0.
		if (iModifiedStuffRating < 0)
		{
			if (iOriginalStuffRating < iModifiedStuffRating) // pitcher had such a low stuff rating to begin with we won't modify
			{
				iModifiedStuffRating = iOriginalStuffRating;
			}
			else
			{
				iModifiedStuffRating = 0;
			}
		}
		
		return iModifiedStuffRating;
	}
	
	/// <summary>
	/// Picks a relief candidate for the team about to pitch from its roster slots, in an order that
	/// depends on the inning that team will pitch: the visitors use the current inning and the home
	/// team the next one. idFirst is the first candidate not yet used. idLast ends up as the last
	/// unused candidate after it, because each later match overwrites it. Either result can be
	/// null.
	/// </summary>
	public string GetIDForChangePitcher(bool first)
	{
		string idFirst = null;
		string idLast = null;
		TeamData teamData;
		int pitching_time;
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Middle)
		{
			teamData = AppManager.Instance.ActiveGame.VisitingTeam;
			pitching_time = AppManager.Instance.ActiveGame.Scoreboard.Inning;
		}
		else
		{
			teamData = AppManager.Instance.ActiveGame.HomeTeam;
			pitching_time = AppManager.Instance.ActiveGame.Scoreboard.Inning + 1;
		}
		// Through inning 5 the order is long relief, then RP1, then RP2. Example: if long relief
		// is used and RP1 and RP2 are both free, first is RP1 and last is RP2.
		if (pitching_time <= 5)
		{
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.LongRelief, teamData))
			{
				idFirst = teamData.RosterData.LongRelief;
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.RP1, teamData))
			{
				if (idFirst == null)
				{
					idFirst = teamData.RosterData.RP1;
				}
				else
				{
					idLast = teamData.RosterData.RP1;
				}
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.RP2, teamData))
			{
				if (idFirst == null)
				{
					idFirst = teamData.RosterData.RP2;
				}
				else
				{
					idLast = teamData.RosterData.RP2;
				}
			}
		}
		else if (pitching_time == 6 || pitching_time == 7)
		{
			// Innings 6 and 7 try RP1, then RP2, then long relief.
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.RP1, teamData))
			{
				idFirst = teamData.RosterData.RP1;
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.RP2, teamData))
			{
				if (idFirst == null)
				{
					idFirst = teamData.RosterData.RP2;
				}
				else
				{
					idLast = teamData.RosterData.RP2;
				}
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.LongRelief, teamData))
			{
				if (idFirst == null)
				{
					idFirst = teamData.RosterData.LongRelief;
				}
				else
				{
					idLast = teamData.RosterData.LongRelief;
				}
			}
		}
		else if (pitching_time == 8)
		{
			// Inning 8 puts the setup man first, then RP1, RP2 and long relief.
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.SetupMan, teamData))
			{
				idFirst = teamData.RosterData.SetupMan;
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.RP1, teamData))
			{
				if (idFirst == null)
				{
					idFirst = teamData.RosterData.RP1;
				}
				else
				{
					idLast = teamData.RosterData.RP1;
				}
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.RP2, teamData))
			{
				if (idFirst == null)
				{
					idFirst = teamData.RosterData.RP2;
				}
				else
				{
					idLast = teamData.RosterData.RP2;
				}
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.LongRelief, teamData))
			{
				if (idFirst == null)
				{
					idFirst = teamData.RosterData.LongRelief;
				}
				else
				{
					idLast = teamData.RosterData.LongRelief;
				}
			}
		}
		else if (pitching_time > 8)
		{
			// From inning 9 on the closer leads, followed by the setup man, RP1, RP2 and long
			// relief; this is the only stage that considers the closer.
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.Closer, teamData))
			{
				idFirst = teamData.RosterData.Closer;
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.SetupMan, teamData))
			{
				if (idFirst == null)
				{
					idFirst = teamData.RosterData.SetupMan;
				}
				else
				{
					idLast = teamData.RosterData.SetupMan;
				}
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.RP1, teamData))
			{
				if (idFirst == null)
				{
					idFirst = teamData.RosterData.RP1;
				}
				else
				{
					idLast = teamData.RosterData.RP1;
				}
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.RP2, teamData))
			{
				if (idFirst == null)
				{
					idFirst = teamData.RosterData.RP2;
				}
				else
				{
					idLast = teamData.RosterData.RP2;
				}
			}
			if (!HasPitcherBeenUsedByTeam(teamData.RosterData.LongRelief, teamData))
			{
				if (idFirst == null)
				{
					idFirst = teamData.RosterData.LongRelief;
				}
				else
				{
					idLast = teamData.RosterData.LongRelief;
				}
			}
		}
		// With only one unused candidate the "last" result is null, not a repeat of the first.
		if (first)
		{
			return idFirst;
		}
		return idLast;
	}
	
	/// <summary>
	/// The current pitcher counts as used, so he is never offered as his own replacement. A null
	/// UsedPitchers list means no one else has been used; entries match when string.Compare returns
	/// 0.
	/// </summary>
	public bool HasPitcherBeenUsedByTeam(string pitcherID, TeamData teamData)
	{
		if (teamData.Pitcher == pitcherID)
		{
			return true;
		}
		if (teamData.UsedPitchers == null)
		{
			return false;
		}
		int length = teamData.UsedPitchers.Length;
		for (int i = 0; i < length; i++)
		{
			if (string.Compare(teamData.UsedPitchers[i], pitcherID) == 0)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Replaces the current pitcher of the team about to pitch (the visitors in the middle of an
	/// inning, otherwise the home team) with GetIDForChangePitcher(bFirst). It records the outgoing
	/// pitcher as used and updates the hold, win and save candidates. Here iRunDeficit is that
	/// team's lead.
	/// </summary>
	public void ManualPutInNewPitcher(bool bFirst)
	{
		TeamData teamData;
		bool bTeamIsLeading = false;
		int iRunDeficit;
		
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Middle)
		{
			teamData = AppManager.Instance.ActiveGame.VisitingTeam;
			iRunDeficit = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;			
			
			if (AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore > AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore)
			{
				bTeamIsLeading = true;
			}
		}
		else
		{
			teamData = AppManager.Instance.ActiveGame.HomeTeam;
			iRunDeficit = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;			
			
			if (AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore > AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore)
			{
				bTeamIsLeading = true;
			}
		}
		
		// The ID is chosen while the outgoing pitcher is still teamData.Pitcher, so he is excluded
		// from the candidates.
		string sIDForChangePitcher = GetIDForChangePitcher(bFirst);
		
		// The used list is created on first need with five empty slots.
		if (teamData.UsedPitchers == null)
		{
			teamData.UsedPitchers = new string[5];
			teamData.UsedPitchers[0] = string.Empty;
			teamData.UsedPitchers[1] = string.Empty;
			teamData.UsedPitchers[2] = string.Empty;
			teamData.UsedPitchers[3] = string.Empty;
			teamData.UsedPitchers[4] = string.Empty;
		}
		
		// The outgoing pitcher goes into the first empty slot; if all five are filled, he is not
		// recorded.
		for (int i = 0; i < 5; i++)
		{
			if (string.IsNullOrEmpty(teamData.UsedPitchers[i]))
			{
				teamData.UsedPitchers[i] = teamData.Pitcher;
				break;
			}
		}
		
		teamData.Pitcher = sIDForChangePitcher;
		// Innings and runs restart at zero so that the fatigue, struggling and performance checks
		// apply to the new pitcher's outing.
		teamData.CurrentPitcherInningsPitched = 0;
		teamData.CurrentPitcherRunsAllowed = 0;
		
		TeamData batTeamData;
		// A reference comparison finds the team batting against the new pitcher; that team's
		// strikeout and walk credits restart at zero.
		if ((object)teamData == (object)AppManager.Instance.ActiveGame.VisitingTeam)
		{
			batTeamData = AppManager.Instance.ActiveGame.HomeTeam;
		}
		else
		{
			batTeamData = AppManager.Instance.ActiveGame.VisitingTeam;
		}
		batTeamData.BattingStrikeoutCredits = 0;
		batTeamData.BattingWalkCredits = 0;
		
		if (bTeamIsLeading)
		{
			// A save candidate who leaves with the lead is credited a hold, for both the player
			// and the team.
			if (teamData.PotentialSavePitcher != "-1")
			{
				teamData.PlayerStats.AddTo(teamData.PotentialSavePitcher, EStats.Holds, 1);
				teamData.TeamStats.AddTo(EStats.Holds, 1);
			}
			
			// If nobody held the potential win, the new pitcher takes it. Otherwise a lead of 3 or
			// fewer makes him the save candidate, and a larger lead clears the save slot. Example:
			// leading 5-3 with a winner already set gives a margin of 2, so he becomes the save
			// candidate.
			if (teamData.PotentialWinningPitcher == "-1") // no one had a chance to win besides now this pitcher
			{				
				teamData.PotentialWinningPitcher = sIDForChangePitcher;
			}
			else if (iRunDeficit <= 3)
			{
				teamData.PotentialSavePitcher = sIDForChangePitcher;
			}
			else
			{
				teamData.PotentialSavePitcher = "-1";
			}
		}		
		
		// The new pitcher goes into the first "-1" slot among six box score slots; if none is
		// free, he is not listed.
		for (int i = 0; i < 6; i++)
		{
			if (teamData.BoxScoreOrderPitchers[i] == "-1")
			{
				teamData.BoxScoreOrderPitchers[i] = sIDForChangePitcher;
				break;
			}
		}
	}
	
	/// <summary>
	/// Offers a pinch hitter only at the start of a plate appearance (no balls and no strikes) and
	/// after inning 6. The batting team must not be ahead, or, in inning 9, must lead by more than
	/// 4. Returns true if any of the three subs passes the eligibility check.
	/// </summary>
	public bool ShouldUserGetChoiceForPinchHitter()
	{
		bool bUserShouldGetChoiceForPinchHitter = false;
		
		if (AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 && AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0)
		{
			TeamData teamDataBatting;
			int iRunDeficit;
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
			{
				teamDataBatting = AppManager.Instance.ActiveGame.VisitingTeam;
				iRunDeficit = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
			}
			else
			{
				teamDataBatting = AppManager.Instance.ActiveGame.HomeTeam;
				iRunDeficit = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
			}
			
			// only allow it in the latter innings
			if (AppManager.Instance.ActiveGame.Scoreboard.Inning > 6)
			{
				// only allow it if your team is not leading anyway, or it's really late in the game
				if (iRunDeficit <= 0 || (iRunDeficit > 4 && AppManager.Instance.ActiveGame.Scoreboard.Inning == 9))
				{					
					// if they have a sub that looks good, let them know
					string sPinchHitterID = teamDataBatting.RosterData.Sub1;
					if (IsSubPossiblyAPinchHitterForCurrentBatter(sPinchHitterID, teamDataBatting))
					{
						bUserShouldGetChoiceForPinchHitter = true;
					}
					
					sPinchHitterID = teamDataBatting.RosterData.Sub2;
					if (IsSubPossiblyAPinchHitterForCurrentBatter(sPinchHitterID, teamDataBatting))
					{
						bUserShouldGetChoiceForPinchHitter = true;
					}
					
					sPinchHitterID = teamDataBatting.RosterData.Sub3;
					if (IsSubPossiblyAPinchHitterForCurrentBatter(sPinchHitterID, teamDataBatting))
					{
						bUserShouldGetChoiceForPinchHitter = true;
					}
				}
			}			
		}
		
		return bUserShouldGetChoiceForPinchHitter;
	}

	/// <summary>
	/// Simulated choice for the batting team: returns the first of Sub1, Sub2 and Sub3 that is both
	/// eligible and judged a good hitter for the batter due up, or "-1" if none is. Here
	/// iRunDeficit is the batting team's margin, which is negative when it is behind.
	/// </summary>
	public string SimulateDecisionForPinchHitterChoice(TeamData teamDataBatting)
	{
		string sPinchHitterID = "-1";
		
		int iRunDeficit;
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			iRunDeficit = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
		}
		else
		{
			iRunDeficit = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
		}
		
		// True from inning 9 on, including the ninth itself.
		bool bExtraInnings = AppManager.Instance.ActiveGame.Scoreboard.Inning >= 9;
		
		int iTeamManOnBaseCount = 0;
		for (int i = 1; i <= 3; ++i)
		{
			if (AppManager.Instance.ActiveGame.ManOnBase(i))
			{
				iTeamManOnBaseCount++;
			}
		}
		
		
		// we don't really need a pinch hitter unless we are tied or losing
		if (iRunDeficit <= 0)
		{
			// A pinch hitter is considered only when the tying run is at least at the plate, or
			// from inning 9 on. Example: down 2 with 1 on gives -2 + 1 + 1 = 0, which qualifies;
			// down 3 with 1 on gives -1, which does not before the ninth.
			if (iRunDeficit + iTeamManOnBaseCount + 1 >= 0 || bExtraInnings)
			{
				// if it looks like we need to win and down by at least 3 (not including other men on base), let's be more willing to PH
				bool bWillingToPH = false;
				// Extra willingness needs a deficit of 3 or more, the tying run at the plate or on
				// base, and two outs; down 3 with the bases loaded and two outs gives -3 + 3 + 1 =
				// 1.
				if (iRunDeficit <= -3 && iRunDeficit + iTeamManOnBaseCount + 1 >= 0 && AppManager.Instance.ActiveGame.Scoreboard.Outs == 2)
				{
					bWillingToPH = true;
				}
				
				string sSubID = teamDataBatting.RosterData.Sub1;
				// The batter being replaced is the one in the next batting-order slot.
				string sBatterIDRegular = teamDataBatting.BattingOrder[teamDataBatting.NextBatterSlot];
				
				if (IsSubPossiblyAPinchHitterForCurrentBatter(sSubID, teamDataBatting))
				{
					if (WouldSubBeAGoodPinchHitterForThisBatterRightNow(sSubID, sBatterIDRegular, bWillingToPH))
					{
						sPinchHitterID = sSubID;
					}
				}

				// Later subs are checked only while no earlier sub has been picked, so Sub1 has
				// priority over Sub2 and Sub2 over Sub3.
				if (sPinchHitterID == "-1")
				{
					sSubID = teamDataBatting.RosterData.Sub2;
					
					if (IsSubPossiblyAPinchHitterForCurrentBatter(sSubID, teamDataBatting))
					{
						if (WouldSubBeAGoodPinchHitterForThisBatterRightNow(sSubID, sBatterIDRegular, bWillingToPH))
						{
							sPinchHitterID = sSubID;
						}
					}

					if (sPinchHitterID == "-1")
					{
						sSubID = teamDataBatting.RosterData.Sub3;
						
						if (IsSubPossiblyAPinchHitterForCurrentBatter(sSubID, teamDataBatting))
						{
							if (WouldSubBeAGoodPinchHitterForThisBatterRightNow(sSubID, sBatterIDRegular, bWillingToPH))
							{
								sPinchHitterID = sSubID;
							}
						}
					}					
				}
			}
		}
		
		return sPinchHitterID;
	}
}
