using UnityEngine;
using System;
using System.Collections.Generic;

public partial class GameplayManager : MonoBehaviour {
    
    private void PlayPostPlayStingerIfAppropriate(int iRunsOnPlay, int iOutsOnPlay)
    {
    	// Stingers only play while the half-inning is still live and the play was not a double or
    	// triple play; a third out or a multi-out play plays none.
    	if (AppManager.Instance.ActiveGame.Scoreboard.Outs < 3 && iOutsOnPlay < 2)
		{
			bool bPlayLongPostPlayStinger = false;
			bool bPlayShortPostPlayStinger = false;
			// The margin is from the batting team's side, with this play's runs already on the
			// board. For example, in the top half with visitors 4 and home 3, it is 1, which
			// counts as close.
			int iScoreDifferenceIncludingRuns = 0;
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
				iScoreDifferenceIncludingRuns = AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore - AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore;
			else
				iScoreDifferenceIncludingRuns = AppManager.Instance.ActiveGame.Scoreboard.HomeTeamScore - AppManager.Instance.ActiveGame.Scoreboard.VisitingTeamScore;
			
			// The run rules set a base stinger first; the hit-type rules below then raise or lower
			// it, so this order matters.
			if (iRunsOnPlay > 1)
			{
				bPlayLongPostPlayStinger = true;
			}
			else if (iRunsOnPlay == 1)
			{
				bPlayShortPostPlayStinger = true;
				// If it's a close game, skew towards playing the long stinger instead of the short one:
				if (iScoreDifferenceIncludingRuns == 0 || iScoreDifferenceIncludingRuns == 1)
				{
					bPlayShortPostPlayStinger = false;
					bPlayLongPostPlayStinger = true;
				}
			}
			else if (iOutsOnPlay == 0)
			{
				int iRunnersLeftOnBase = 0;
				if (AppManager.Instance.ActiveGame.ManOnBase(1)) iRunnersLeftOnBase ++;
				if (AppManager.Instance.ActiveGame.ManOnBase(2)) iRunnersLeftOnBase ++;
				if (AppManager.Instance.ActiveGame.ManOnBase(3)) iRunnersLeftOnBase ++;
				// A play with no runs and no outs still earns a short stinger when two or more
				// runners are left on base.
				if (iRunnersLeftOnBase > 1)
				{
					bPlayShortPostPlayStinger = true;
				}
			}
			
			// There are some hits we would prefer to call a little differently:
			if (baseballSim.hitResult == BaseballSim.EHitResult.HomeRun || baseballSim.hitResult == BaseballSim.EHitResult.HomeRunWeak || baseballSim.hitResult == BaseballSim.EHitResult.Triple)
			{
				// Just always play a long stinger for home runs and triples:
				bPlayLongPostPlayStinger = true;
				bPlayShortPostPlayStinger = false;
			}
			else if (baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersScore || baseballSim.hitResult == BaseballSim.EHitResult.Double || baseballSim.hitResult == BaseballSim.EHitResult.DoubleRunnersTwoBases)
			{
				// For doubles, we might upgrade the stinger:
				if (iScoreDifferenceIncludingRuns <= 1 && iScoreDifferenceIncludingRuns >= -1)
				{
					bPlayLongPostPlayStinger = true;
					bPlayShortPostPlayStinger = false;
				}
				else
				{
                    // In a game that is not close, a double raises the stinger one step: none
                    // becomes short, short becomes long, and long stays long.
                    if (!bPlayLongPostPlayStinger)
                    {
                        if (bPlayShortPostPlayStinger)
                        {
                            bPlayLongPostPlayStinger = true;
                            bPlayShortPostPlayStinger = false;
                        }
                        else
                        {
						    bPlayShortPostPlayStinger = true;
					    }
				    }
			    }
 	
			}
			else if (baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnPopUp ||
				     baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnFlyBall ||
					 baseballSim.hitResult == BaseballSim.EHitResult.ErrorTwoBasesOnFlyBall ||
					 baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnGrounderField ||
					 baseballSim.hitResult == BaseballSim.EHitResult.ErrorOneBaseOnGrounderThrow ||
					 baseballSim.hitResult == BaseballSim.EHitResult.SingleAndError ||
					 isIntentionalWalk)
			{
				// For errors, we might downgrade it from a long stinger to a short stinger:
				if (bPlayLongPostPlayStinger)
				{
					// Errors and intentional walks lower the stinger one step: long becomes short,
					// short becomes none.
					bPlayLongPostPlayStinger = false;
					bPlayShortPostPlayStinger = true;
				}
				else if (bPlayShortPostPlayStinger)
				{
					bPlayShortPostPlayStinger = false;
				}
			}
			else if (baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersTwoBases || baseballSim.hitResult == BaseballSim.EHitResult.SingleRunnersOneBase || baseballSim.hitResult == BaseballSim.EHitResult.Single)
			{
				// For singles that didn't result in any runs being scored, we might upgrade it from a no stinger to a short stinger:
				if (!bPlayLongPostPlayStinger && !bPlayShortPostPlayStinger && iScoreDifferenceIncludingRuns <= 1)
				{
					bPlayShortPostPlayStinger = true;
				}
			}
			
			// This check and the foul check come after the hit-type rules, so they always win and
			// cancel any stinger chosen above.
			if ((baseballSim.ShouldUserGetChoiceForExtraBase(iRunsOnPlay > 0)) || baseballSim.hitResult == BaseballSim.EHitResult.SafeOnPickoff)
			{
				bPlayLongPostPlayStinger = false;
				bPlayShortPostPlayStinger = false;
			}
			
			// Adding this because in the case of a foul ball, there is an awkward sound/video sequence that won't work well with a stinger:
			if (baseballSim.hitResult == BaseballSim.EHitResult.Foul)
			{
				bPlayLongPostPlayStinger = false;
				bPlayShortPostPlayStinger = false;
			}

			if (bPlayLongPostPlayStinger)
			{
				soundManager.PlayLongPostPlayStinger(Vector3.zero);
				// Any stinger stops the organ cheer for the next batter.
				bRestrictOrganCheerForNextBatter = true;
			}
			else if (bPlayShortPostPlayStinger)
			{
				soundManager.PlayShortPostPlayStinger(Vector3.zero);
				bRestrictOrganCheerForNextBatter = true;
			}
		}
    }
    
    private static void UpdateLeaderboardEntriesForUserRunsAndHits(InningLogEntry inningLog)
    {
        // If this is the user account ID, then update the leaderboard entry:
        if (inningLog.BattingTeamID != null && AppManager.Instance.StorageManager.UserData.ID.Equals(inningLog.BattingTeamID))
        {
        	// Flagged accounts still reach the removal step below; they are only kept from adding
        	// to entries.
        	if (!AppManager.Instance.StorageManager.UserData.MiscUserData.FlaggedAsCheater)
        	{
		        AppManager.Instance.StorageManager.AddToLeaderboardEntry(inningLog.HitsCount, inningLog.RunsCount, 0, null);
        	}
        	
        	// Okay the below logic is kind of complicated, but I think it is necessary:
        	// If you're flagged as a cheater, we need to delete any leaderboard entires you might have, unless CGS is enabled and turned on
        	// Without this complication, you could end up flagging yourself, cheating again once, then flagging yourself as not cheating anymore, and cheating again.
        	// That'd give you two cheaty leaderboard entires.
        	if (AppManager.Instance.StorageManager.UserData.MiscUserData.FlaggedAsCheater && !AppManager.Instance.TelbetoStatus.CGSEnabled)
        	{
        		// Only the leaderboards this inning would have added to are cleared, so an inning
        		// with no runs leaves the Runs entry alone.
        		if (inningLog.RunsCount > 0)
		        	AppManager.Instance.StorageManager.RemoveLeaderboardEntry(ELeaderboardType.Runs, null);
		        if (inningLog.HitsCount > 0)
		        	AppManager.Instance.StorageManager.RemoveLeaderboardEntry(ELeaderboardType.Hits, null);
        	}
        }
    }
	
	private void DismissDefendingPositioningMessage()
	{
		// Clears the flag as well, so the message is not dismissed a second time.
		HUDController.Instance.DismissSmallTextManually();
		bNeedToDismissDefendingPositioningMessage = false;
	}
    
    public RosterData InsertFranchiseRosterDataPlayersIntoTeamRosterForGame(FranchiseRosterData franchiseRosterData, RosterData origRosterData, List<string> franchisePlayersInGameRoster)
    {
    	RosterData newRosterData = origRosterData;
    	
    	// With no season roster, the original roster data is returned as it is.
    	if (franchiseRosterData != null)
    	{
    		string strFranchiseRosterPlayerID;
    		string strRosterSpotPlayerID;
    		ERosterPositionType rosterPositionReplacedByFranchisePlayer;
    		bool bSuccessfullyReplacedPlayer;
    		foreach (FranchiseRosterPlayer franchisePlayer in franchiseRosterData.Players)
			{
				// Season players with no games left are never moved into the game roster.
				if (franchisePlayer.GamesLeft > 0)
				{
	    			// Is this player on your roster?
	    			strFranchiseRosterPlayerID = franchisePlayer.ID;
	    			ERosterPositionType position = newRosterData.GetPosition(strFranchiseRosterPlayerID);
					// Players already on the game roster keep their position.
					if (position == ERosterPositionType.Inactive) // Not on the game roster
					{
						rosterPositionReplacedByFranchisePlayer = newRosterData.GetMostReasonableRosterSlotForPlayer(strFranchiseRosterPlayerID, ERosterPositionType.Inactive);
						
						// Okay, we put this player on the team.
						if (rosterPositionReplacedByFranchisePlayer != ERosterPositionType.Inactive && franchisePlayersInGameRoster != null)
						{
							// Only the season player is recorded here, once they have a slot;
							// players moved along the chain below are not added.
							franchisePlayersInGameRoster.Add(strFranchiseRosterPlayerID);
						}
						
		    			// Placing a player can displace someone, and the displaced player is then
		    			// placed in turn. The chain ends when no slot fits or a replacement fails.
		    			while (rosterPositionReplacedByFranchisePlayer != ERosterPositionType.Inactive)
		    			{
		    				// Alright, deal with this player on the active roster:
		    				strRosterSpotPlayerID = newRosterData.GetID(rosterPositionReplacedByFranchisePlayer);
			    			bSuccessfullyReplacedPlayer = newRosterData.ReplaceWithFranchisePlayer(strFranchiseRosterPlayerID, rosterPositionReplacedByFranchisePlayer);
			    			
			    			if (bSuccessfullyReplacedPlayer)
			    			{
				    			// The displaced player becomes the next one to place.
				    			strFranchiseRosterPlayerID = strRosterSpotPlayerID;
				    			rosterPositionReplacedByFranchisePlayer = newRosterData.GetMostReasonableRosterSlotForPlayer(strFranchiseRosterPlayerID, ERosterPositionType.Inactive);
			    			}
			    			else
			    			{
				    			break;
			    			}
		    			}
		    		}
		    	}
	    	}
    	}
    	
    	return newRosterData;
    }
    
    /// <summary>
    /// Returns whether the replay costs hard currency and gives the price through iPrice.
    /// RoundIndex 0 to 3 maps to round 1, round 2, semifinals and finals.
    /// </summary>
    private bool GetTournamentReplayCostAndWhetherItsHardCurrencyForCurrentRound(BracketTournament btourn, out int iPrice)
	{
		bool bIsHardCurrency = false;
        switch (AppManager.Instance.StorageManager.UserData.BracketTournamentData.RoundIndex)
        {
            case 0:
                iPrice = btourn.Round1ReplayFeeAmount;
                // Only an exact, case-sensitive "HARD" counts as hard currency; any other value is
                // treated as soft.
                bIsHardCurrency = btourn.Round1ReplayFeeCurrencyType.Equals("HARD");
                break;
            case 1:
                iPrice = btourn.Round2ReplayFeeAmount;
                bIsHardCurrency = btourn.Round2ReplayFeeCurrencyType.Equals("HARD");
                break;
            case 2:
                iPrice = btourn.SemiFinalsReplayFeeAmount;
                bIsHardCurrency = btourn.SemiFinalsReplayFeeCurrencyType.Equals("HARD");
                break;
            case 3:
                iPrice = btourn.FinalsReplayFeeAmount;
                bIsHardCurrency = btourn.FinalsReplayFeeCurrencyType.Equals("HARD");
                break;
            default: // We shouldn't be able to get here because you can't replay a finals game, but if you did, default to the finals price:
            	iPrice = btourn.FinalsReplayFeeAmount;
                bIsHardCurrency = btourn.FinalsReplayFeeCurrencyType.Equals("HARD");
                break;
        }

	    return bIsHardCurrency;
    }
}
