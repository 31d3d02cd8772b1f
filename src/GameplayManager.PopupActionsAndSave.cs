/*
 * Handles what happens after each gameplay popup or dialog is dismissed or answered. Each handler
 * reads the active game held by AppManager and moves the GameplayManager state machine on through
 * SetState. Consumable buys and tournament restarts go through StorageManager with completion
 * callbacks. A successful buy reports analytics and applies the item. A failed buy opens the
 * hard-currency dialog, and when that dialog completes the game returns to the same offer. Server
 * saves show network progress, hide it in their completion callback, and on failure offer a retry
 * that runs the same save again. Game saves mark the active game dirty, and silent saves write
 * only on a configured percentage roll.
 */
using System;

using UnityEngine;

using Zenmetor.Localization;




public partial class GameplayManager:MonoBehaviour
{
	/// <summary>
	/// If the active game does not allow a rematch, this goes straight back to the not-your-turn
	/// state. For Facebook matches the current user's own team name is passed first: visiting then
	/// home when the user is the visiting team, otherwise home then visiting. Every path that
	/// creates a rematch ends in OnRematchCreated.
	/// </summary>
	void CreateARematch()
	{
		if(AppManager.Instance.ActiveGame.IsRematchAllowed())
		{	
			if(AppManager.Instance.ActiveGame.IsFacebookMatch)
			{				
				if(AppManager.Instance.ActiveGame.IsCurrentUserVisitingTeam())
				{
					HUDController.Instance.FacebookRematch(AppManager.Instance.ActiveGame.OpponentID(AppManager.Instance.StorageManager.UserData.ID),  AppManager.Instance.ActiveGame.VisitingTeamFacebookName, AppManager.Instance.ActiveGame.HomeTeamFacebookName,  OnRematchCreated);
				}
				else
				{
					HUDController.Instance.FacebookRematch(AppManager.Instance.ActiveGame.OpponentID(AppManager.Instance.StorageManager.UserData.ID),  AppManager.Instance.ActiveGame.HomeTeamFacebookName, AppManager.Instance.ActiveGame.VisitingTeamFacebookName,  OnRematchCreated);
				}
			}
			else				
			{
				HUDController.Instance.Rematch(AppManager.Instance.ActiveGame.OpponentID(AppManager.Instance.StorageManager.UserData.ID),  OnRematchCreated);	
			}
		}
		else	
		{
			SetState(GameplayManager.STATE_NOT_YOUR_TURN);
		}
	}
	
	
	/// <summary>
	/// Only the text changes with the outcome. Success or failure, dismissing the popup leads to
	/// TransitionToNotYourTurn.
	/// </summary>
	void OnRematchCreated(bool bSuccess, string opponentID)
	{
		string sPopupMessage;
		
		if(bSuccess)
		{
			sPopupMessage = Zenmetor.Localization.Strings.GetString("Rematch Created!");
		}
		else
		{
			sPopupMessage = Zenmetor.Localization.Strings.GetString("Could not Create Rematch");
		}
		
		HUDController.Instance.ShowTextPopup(sPopupMessage, TransitionToNotYourTurn);
	}
	
	
	/// <summary>
	/// The price and currency of the one-item energy bar pack are stored in fields before the offer
	/// state is entered. If no such pack is configured, the offer is skipped and pitcher status is
	/// shown instead.
	/// </summary>
	void TransitionToDoYouWantToBuyAnEnergyBar()
	{
		ConsumablePack consumablePack = null;
		
		
		consumablePack = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory(GameplayManager.CONSUMABLE_CATEGORY_ENERGY_BAR);
		
		if (consumablePack != null)
		{
			buySingleConsumableCost = consumablePack.GetPriceForUser();
			buySingleConsumableCurrency = consumablePack.PriceCurrencyType;
			
			SetState(GameplayManager.STATE_SHOW_DO_YOU_WANT_TO_BUY_AN_ENERGY_BAR);
		}
		else
		{
			SetState(GameplayManager.STATE_SHOW_PITCHER_STATUS);
		}
	}
	
	void TransitionToShowPitcherStatus()	
	{
		SetState(GameplayManager.STATE_SHOW_PITCHER_STATUS);
	}


	/// <summary>
	/// When no one-item ice wrap pack is configured, the start-of-game popup is simply dismissed
	/// and nothing is bought.
	/// </summary>
	void PurchaseAndUseIceWrap()
	{
		ConsumablePack consumablePack = null;
		
		consumablePack = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory(GameplayManager.CONSUMABLE_CATEGORY_ICE_WRAP);
		
		if (consumablePack != null)
		{
			AppManager.Instance.StorageManager.BuyConsumablePack(consumablePack, OnBuyAnIceWrapToUse, true);
		}
		else
		{
			DismissStartOfGamePopup();
		}
	}
	/// <summary>
	/// On success the wrap is used first. The pack is then looked up again to report its price for
	/// this user, whether that price is in hard currency, its name and the ice wrap's internal
	/// reward name. On failure the hard-currency dialog opens, and its completion sends the user
	/// back to the ice wrap offer.
	/// </summary>
	public void OnBuyAnIceWrapToUse(bool success)
	{
		if (success)
		{
			UseIceWrap();
			
			ConsumablePack consumablePack = null;
			
			consumablePack = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory(GameplayManager.CONSUMABLE_CATEGORY_ICE_WRAP);		
			int iPrice = consumablePack.GetPriceForUser();
			bool bIsHardCurrency = (consumablePack.PriceCurrencyType == ECurrencyType.HARD);
			GameAnalytics.ReportCurrencySpentOnAnItem(bIsHardCurrency, iPrice, consumablePack.Name, RewardsManager.GetInternalNameForRewardType(RewardType.IceWrap));
		}
		else
		{
			HUDController.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode, OnIceWrapPurchaseCurrencyComplete);
		}
	}

	/// <summary>
	/// The success flag is ignored, so the ice wrap offer is shown again whether or not currency
	/// was bought.
	/// </summary>
	void OnIceWrapPurchaseCurrencyComplete(bool success)
	{
		SetState(STATE_SHOW_DO_YOU_WANT_TO_BUY_AN_ICE_WRAP);
	}

	/// <summary>
	/// The success flag is ignored here too, and the batting boost offer is always shown again.
	/// </summary>
	void OnBattingBoostPurchaseCurrencyComplete(bool success)
	{
		SetState(STATE_SHOW_DO_YOU_WANT_TO_BUY_PRIME_EVENT_BATTING_BOOST);
	}

	
	/// <summary>
	/// Three or more outs end the inning and cancel any pending one-turn auto-sim. Otherwise a half
	/// inning marked for simulation is simulated. Otherwise live play starts: the umpire call plays
	/// only at the top of the first, the crowd volume is set, and the game enters state 6.
	/// </summary>
	void DismissStartOfInningPopup()
	{
		if(AppManager.Instance.ActiveGame.Scoreboard.Outs >= 3)
		{
			this.bUserWantsToAutoSimOneTurn = false;
			SetState(GameplayManager.STATE_SHOW_END_OF_INNING);
		}
		else if(ShouldHalfInningBeSimulated(AppManager.Instance.ActiveGame.Scoreboard.Inning, AppManager.Instance.ActiveGame.Scoreboard.InningHalf))					
		{
			SetState(GameplayManager.STATE_DO_SIMULATION_FOR_HALF_INNING);
		}
		else
		{
			if (AppManager.Instance.ActiveGame.Scoreboard.Inning == 1 && AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
			{
				soundManager.PlayUmpPlayBall(Vector3.zero);
			}

			soundManager.StartBackgroundCrowd(ComputePrePlayCrowdVolume());

			SetState(6);
		}
	}
	
	
	/// <summary>
	/// Runs only while the deduction flag is set. The team batting in this half is chosen: top
	/// means the visiting team, any other half means the home team. Each franchise player who has
	/// games left and is not inactive on that team's roster loses one game. For example, an active
	/// player with GamesLeft 1 drops to 0 and is then removed. A save is sent only when at least
	/// one player changed.
	/// </summary>
	void DeductFranchisePlayerGamesRemainingImmediately()
	{
		if (this.bNeedToDeductFranchisePlayerGamesRemainingOnStartInning)
		{
			bool bNeedToSave = false;
			
			if (AppManager.Instance.StorageManager.UserData.FranchiseRosterData != null)
			{
				TeamData teamData;
				
				if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
				{
					teamData = AppManager.Instance.ActiveGame.VisitingTeam;
				}
				else
				{
					teamData = AppManager.Instance.ActiveGame.HomeTeam;
				}
				
				foreach (FranchiseRosterPlayer player in AppManager.Instance.StorageManager.UserData.FranchiseRosterData.Players)
				{
					if (player.GamesLeft > 0 && 
					    teamData.RosterData.GetPosition(player.ID) != ERosterPositionType.Inactive)
					{
						player.GamesLeft--;
						bNeedToSave = true;
					}
				}
				
				if (bNeedToSave)
				{
					// The loop walks backwards so that each RemoveAt shifts only entries already
					// checked. Players who were at zero before this call are removed as well.
					for (int i = AppManager.Instance.StorageManager.UserData.FranchiseRosterData.Players.Count - 1; i >= 0; i--)
					{
						if (AppManager.Instance.StorageManager.UserData.FranchiseRosterData.Players[i].GamesLeft <= 0)
						{
							AppManager.Instance.StorageManager.UserData.FranchiseRosterData.Players.RemoveAt(i);
						}
					}
				}
			}
			
			if (bNeedToSave)
			{
				HUDController.Instance.ShowNetworkProgress();
				AppManager.Instance.StorageManager.SaveUserAttribute<FranchiseRosterData>(AppManager.Instance.StorageManager.UserData.FranchiseRosterData,ImmediateUpdateFranchisePlayerGamesRemainingComplete);	
			}
		}
	}
	
	/// <summary>
	/// The deduction flag is cleared only after the save succeeds. A failed save leaves the flag
	/// set and offers a retry.
	/// </summary>
	public void ImmediateUpdateFranchisePlayerGamesRemainingComplete(bool bSuccess)		
	{
		if (bSuccess)
		{
			HUDController.Instance.HideNetworkProgress();
			this.bNeedToDeductFranchisePlayerGamesRemainingOnStartInning = false;
		}
		else
		{
			HUDController.Instance.HideNetworkProgress();
			HUDController.Instance.ShowNetworkRetry(RetryImmediateUpdateFranchisePlayerGamesRemaining);
		}
	}

	/// <summary>
	/// Saves the roster again as it already stands, so a retry does not take a second game from any
	/// player.
	/// </summary>
	private void RetryImmediateUpdateFranchisePlayerGamesRemaining()
	{
		HUDController.Instance.ShowNetworkProgress();
		AppManager.Instance.StorageManager.SaveUserAttribute<FranchiseRosterData>(AppManager.Instance.StorageManager.UserData.FranchiseRosterData,ImmediateUpdateFranchisePlayerGamesRemainingComplete);
	}


	/// <summary>
	/// The finished-turn metric is reported only when a turn start was recorded. The gameplay then
	/// stops and the menu scene loads.
	/// </summary>
	void DismissNotYourTurnPopup()
	{
		if (this.bNeedToSendEndOfTurnMetric)
		{
			GameAnalytics.ReportUserFinishingATurn(AppManager.Instance.ActiveGame);
		}
		
		Stop();
		
		Loading.LoadMenu();
	}

	/// <summary>
	/// A relief pitcher choice or an energy bar choice both lead to the pitcher status screen. The
	/// debug screen appears only with debug menus on, at the End half of inning 4. Every other case
	/// ends the current session.
	/// </summary>
	void DismissEndOfInningPopup()
	{
		if (baseballSim.ShouldUserGetChoiceForReliefPitcher())
		{
			SetState(STATE_SHOW_PITCHER_STATUS);			
		}
        else if (baseballSim.ShouldUserGetChoiceForEnergyBar())
        {
            SetState(STATE_SHOW_PITCHER_STATUS);
        }
		else if(AppManager.Instance.ActiveGame.Scoreboard.Inning == 4 && AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.End && this.bShowDebugMenus)
		{
			SetState(STATE_SHOW_DEBUG_INFO);
		}
		else
		{
            SetState(STATE_END_OF_CURRENT_SESSION);
		}
	}
	
	void KeepGoing()	
	{
		SetState(STATE_END_OF_CURRENT_SESSION);			
	}
	
	void DismissPitchingChangeConfirmationPopup()		
	{
		SetState(STATE_END_OF_CURRENT_SESSION);			
	}
	
	public void DismissPinchRunnerChangeConfirmationPopup()		
	{
		if (baseballSim.ShouldUserGetChoiceForBunt() || 
		    baseballSim.ShouldUserGetChoiceForSteal() || 
		    baseballSim.ShouldUserGetChoiceForPinchHitter())
		{
			SetState(STATE_SHOW_CHOOSE_STRATEGY_DIALOG);			
		}
		else
		{
			// we dont get a choice for attempting bunt so we can just hit the ball
			SetState(7);
		}
	}
	
	/// <summary>
	/// Ends the bunt attempt and forces the current hit result to a foul before entering state 0.
	/// </summary>
	void DismissTakingOffBuntConfirmationPopup()		
	{
		isBunting = false;
		baseballSim.ForceHitResultToFoul();
		SetState(0);
	}
	
	/// <summary>
	/// With debug menus on, the debug screen always comes first. DismissDebugInfoPopup then applies
	/// the same completed-game check that runs here when debug menus are off.
	/// </summary>
	void DismissEndOfGamePopup()
	{
		if (bShowDebugMenus)
		{
			SetState(GameplayManager.STATE_SHOW_DEBUG_INFO);		
		}	
		else	
		if(AppManager.Instance.ActiveGame.Complete)
		{
			GoToUpdateProgressionAndStatsOrNotYourTurnAsApprorpiate();
		}	
		else	
		{
			SetState(STATE_END_OF_CURRENT_SESSION);
		}	
	}
	
	void DismissDebugInfoPopup()		
	{
		if(AppManager.Instance.ActiveGame.Complete)
		{
			GoToUpdateProgressionAndStatsOrNotYourTurnAsApprorpiate();
		}	
		else	
		{
			SetState(STATE_END_OF_CURRENT_SESSION);
		}	
	}

	/// <summary>
	/// The rate dialog appears only when the user won a playoff series, has not rated this version,
	/// and the dialog is allowed now. Otherwise a "level_up" interstitial is shown before moving to
	/// not-your-turn.
	/// </summary>
	void DismissPostLevelUpProgressionRewardsInfoPopup()
	{
		if(UserWonPlayoffSeries() && !AppManager.Instance.StorageManager.UserData.MiscUserData.HasRatedAppThisVersion && AppManager.Instance.StorageManager.UserData.MiscUserData.LegalShowRateDialogNow())
		{
			SetState(STATE_SHOW_RATE_DIALOG);
		}
		else
		{
			AppManager.Instance.ShowInterstitial("level_up");
			
			this.bOverrideInningLogText = false; // extra games otherwise mess this up...
			
			SetState(GameplayManager.STATE_NOT_YOUR_TURN);
		}
	}

	/// <summary>
	/// Checks run in this order: rate dialog, rematch offer, then another-chance offer for a lost
	/// tournament simulation game. Unlike the level-up path, the rate dialog here also needs the
	/// user to have rated the app at some time before.
	/// </summary>
	void DismissGamePrizeAndProgressionInfoPopup()
	{
		// we dont turn around and do another rate if the user just got their progression because the dialog would be sloppy in in the middle of that stuff
		if(AppManager.Instance.ActiveGame.DidCurrentUserWon() && AppManager.Instance.StorageManager.UserData.MiscUserData.HasRatedAppEver && !AppManager.Instance.StorageManager.UserData.MiscUserData.HasRatedAppThisVersion && AppManager.Instance.StorageManager.UserData.MiscUserData.LegalShowRateDialogNow())
		{
			SetState(STATE_SHOW_RATE_DIALOG);
		}
		else if(AppManager.Instance.ActiveGame.IsRematchAllowed())
		{
			SetState(STATE_SHOW_DO_YOU_WANT_A_REMATCH);	
		}
		else if(AppManager.Instance.ActiveGame.Matchup == MatchType.TournamentSimulation && !AppManager.Instance.ActiveGame.DidCurrentUserWon())
		{
			SetState(STATE_SHOW_DO_YOU_WANT_TO_BUY_ANOTHER_CHANCE_IN_TOURNAMENT_GAME);
		}
		else
		{
			this.bOverrideInningLogText = false; // extra games otherwise mess this up...
			
			SetState(GameplayManager.STATE_NOT_YOUR_TURN);
		}
	}

	/// <summary>
	/// The tournament comes from the configuration, looked up by the ID stored in the user's
	/// bracket data. The helper returns whether the cost is in hard currency and writes the amount
	/// to iCost.
	/// </summary>
	public void TryToRestartTournamentGame()
	{
		BracketTournament tourney = AppManager.Instance.StorageManager.Configuration.BracketTournaments.GetByID(AppManager.Instance.StorageManager.UserData.BracketTournamentData.BracketTournamentId);

		int iCost;
		bool bCostInHardCurrency = GetTournamentReplayCostAndWhetherItsHardCurrencyForCurrentRound(tourney, out iCost);

		AppManager.Instance.StorageManager.BuyTournamentGameRestart(iCost, bCostInHardCurrency, TournamentGameRestartPuchased);
	}

	/// <summary>
	/// On success the cost is worked out again for analytics. If the tournament is not found, a
	/// cost of 0 in soft currency, a null ID and rank 0 are reported. Round index 0 and any
	/// unlisted index report "Restart_Rd_1", 1 reports "Restart_Rd_2", 2 "Restart_Sem" and 3
	/// "Restart_Fin". On failure the currency dialog returns the user to the another-chance offer.
	/// </summary>
	public void TournamentGameRestartPuchased(bool success)
	{
		if (success)
		{
			BracketTournament tourney = AppManager.Instance.StorageManager.Configuration.BracketTournaments.GetByID(AppManager.Instance.StorageManager.UserData.BracketTournamentData.BracketTournamentId);

			bool bCostInHardCurrency = false;
			int iCost = 0;

			string sTourneyId = null;
			int divisionRankId = 0;

			if (tourney != null)
			{
				divisionRankId = tourney.DivisionRankIDOpponents;
				bCostInHardCurrency = GetTournamentReplayCostAndWhetherItsHardCurrencyForCurrentRound(tourney, out iCost);
				sTourneyId = tourney.ID;
			}
			
			string sAnalyticsId;
			
			switch (AppManager.Instance.StorageManager.UserData.BracketTournamentData.RoundIndex)
			{
			case 0:
			default:
				sAnalyticsId = "Restart_Rd_1";
				break;
				
			case 1:
				sAnalyticsId = "Restart_Rd_2";
				break;
				
			case 2:
				sAnalyticsId = "Restart_Sem";
				break;
				
			case 3:
				sAnalyticsId = "Restart_Fin";
				break;
			}
			
			GameAnalytics.ReportCurrencySpentOnAnItem(bCostInHardCurrency, iCost, sAnalyticsId, "TrnGm");
			GameAnalytics.ReportTournamentGameRestartPuchased(sTourneyId, bCostInHardCurrency, iCost, sAnalyticsId, divisionRankId);
			
			ResetTournamentGameAndRestartIt();
		}
		else
		{
			HUDController.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode, OnTournamentRestartPurchaseCurrencyComplete);
		}
	}
	
	
	/// <summary>
	/// Rewinds the current round: both recent scores go to zero, one loss is removed (1 becomes 0)
	/// and the bracket is marked incomplete. The game is rebuilt only after this bracket save
	/// succeeds.
	/// </summary>
	public void ResetTournamentGameAndRestartIt()
    {
    	BracketTournamentData bracketTournamentData = AppManager.Instance.StorageManager.UserData.BracketTournamentData;
    	BracketTournamentRoundData bracketTournamentRoundData = bracketTournamentData.GetRoundDataFromIndex(bracketTournamentData.RoundIndex);
    		
		bracketTournamentRoundData.FinalScoreUserMostRecentGame = 0;
		bracketTournamentRoundData.FinalScoreOpponentMostRecentGame = 0;
		
		bracketTournamentRoundData.Losses--;
		
		bracketTournamentData.Complete = false;
		
		// save the bracket and then recreate the game
		SaveUserBracketTournamentToServerWhenGameRestartPurchased();
	}

	public void DontRestartTournamentGame()
	{
		this.bOverrideInningLogText = false; // extra games otherwise mess this up...
		
		SetState(GameplayManager.STATE_NOT_YOUR_TURN);
	}

	public void SaveUserBracketTournamentToServerWhenGameRestartPurchased()
	{
		HUDController.Instance.ShowNetworkProgress();
		AppManager.Instance.StorageManager.SaveUserAttribute<BracketTournamentData>(AppManager.Instance.StorageManager.UserData.BracketTournamentData, UserBracketTournametSaveCompleteOnGameResetPurchased);
	}
	
	/// <summary>
	/// A retry repeats only the bracket save, not ResetTournamentGameAndRestartIt, so the loss
	/// count is not lowered twice.
	/// </summary>
	public void UserBracketTournametSaveCompleteOnGameResetPurchased(bool bSuccess)
	{
		HUDController.Instance.HideNetworkProgress();
		
		if (bSuccess)
		{
			RecreateAndSaveGameForTournamentAfterRestartPurchased();
		}
		else
		{
			HUDController.Instance.ShowNetworkRetry(SaveUserBracketTournamentToServerWhenGameRestartPurchased);		
		}
	}
	
	/// <summary>
	/// Builds a new TournamentSimulation game from the round's stored opponent data and the user's
	/// current data, then gives it the old game's ID. The dirty flag is cleared before the save. A
	/// retry after a failed save builds the game again from the same data.
	/// </summary>
	public void RecreateAndSaveGameForTournamentAfterRestartPurchased()
	{
		// create a GameData object that is identical to the one that the original game was created from
		
		string sId = 	AppManager.Instance.ActiveGame.ID;		
		
		UserData userData = AppManager.Instance.StorageManager.UserData;
		BracketTournamentData bracketTournamentData = AppManager.Instance.StorageManager.UserData.BracketTournamentData;
		BracketTournamentRoundData bracketTournamentRoundData = bracketTournamentData.GetRoundDataFromIndex(bracketTournamentData.RoundIndex);
		
		GameData newGame = AppManager.Instance.GameManager.CreateGame(	MatchType.TournamentSimulation, 
			                                                              bracketTournamentRoundData.OpponentId, bracketTournamentRoundData.OpponentName, bracketTournamentRoundData.RosterData, null, bracketTournamentRoundData.OpponentUpgradesOwned, bracketTournamentRoundData.OpponentGameplan, bracketTournamentRoundData.OpponentUniform, bracketTournamentRoundData.OpponentUserProgressionData,
																		  userData.ID, userData.Name, userData.RosterData, userData.FranchiseRosterData, userData.UpgradesOwned, userData.Gameplan, userData.ActiveUniform, userData.UserProgressionData,
		                                                              null, DateTime.MaxValue); 
		
		// copy in the pertinent  settings
		
		newGame.SimulatePartsOfGame = true;
		
		// we want to use the same id
		newGame.ID = sId;
				
		// The new game must become the active game before SaveActiveGame, which saves the active
		// game.
		AppManager.Instance.ActiveGame = newGame;
		
   		HUDController.Instance.ShowNetworkProgress();
   		
		AppManager.Instance.ActiveGame.IsDirtyAndNeedsSave = false;
		
		AppManager.Instance.StorageManager.SaveActiveGame(OnStoreGameAfterTourneyRestartPurchased);
	}

	/// <summary>
	/// On success, a start of turn is reported and the end-of-turn metric is armed for
	/// DismissNotYourTurnPopup. The scoreboard is set up for a new inning. The game then opens with
	/// the ice wrap choice if a starting pitcher swap is allowed, otherwise with the matchup
	/// screen.
	/// </summary>
	private void OnStoreGameAfterTourneyRestartPurchased(bool success)
	{
		HUDController.Instance.HideNetworkProgress();
		
		if (success)
		{
			GameAnalytics.ReportUserStartingATurn(AppManager.Instance.ActiveGame.ToMetaData(), AppManager.Instance.ActiveGame.QuickBonusGameLength, AppManager.Instance.ActiveGame.ShortGameLength);
			this.bNeedToSendEndOfTurnMetric = true;
			
			AppManager.Instance.GameManager.UpdateScoreboardForNewInning(AppManager.Instance.ActiveGame, true);
			
			if (AppManager.Instance.ActiveGame.IsStartingPitcherSwapAllowed())
			{
				SetState(GameplayManager.STATE_SHOW_START_OF_GAME_ICE_WRAP_CHOICE);
			}
			else
			{
				SetState(STATE_SHOW_MATCHUP_SCREEN);
			}
		}
		else
		{
			HUDController.Instance.ShowNetworkRetry( RecreateAndSaveGameForTournamentAfterRestartPurchased );		
		}
	}


	/// <summary>
	/// Reads the post-game update flag for the side the current user plays. Progression is updated
	/// only if that side has not been updated yet.
	/// </summary>
	void GoToUpdateProgressionAndStatsOrNotYourTurnAsApprorpiate()
	{
		bool bIsCurrentUserVisitingTeam = AppManager.Instance.ActiveGame.IsCurrentUserVisitingTeam();
		
		bool bNeedToUpdateUserStats = false;
		if(bIsCurrentUserVisitingTeam)
		{
			if (!AppManager.Instance.ActiveGame.VisitingTeamUserDataPostGameUpdate)
			{
				bNeedToUpdateUserStats = true;
			}
		}
		else
		{
			if (!AppManager.Instance.ActiveGame.HomeTeamUserDataPostGameUpdate)
			{
				bNeedToUpdateUserStats = true;
			}
		}	
		
		if(bNeedToUpdateUserStats)
		{
			SetState(GameplayManager.STATE_UPDATE_PROGRESSION_DATA_FOR_USER);	
		}
		else
		{
			SetState(GameplayManager.STATE_NOT_YOUR_TURN);	
		}
	}
	




	/// <summary>
	/// For tutorials, the label uses the 1-based step and attempt numbers. For example, step 1 on
	/// its first attempt gives "Round_2_Batter_1" with a cost of 6. Step 0 costs 3, and every step
	/// above 1 costs 9.
	/// </summary>
	void DismissBatterPopup()
	{
		// report purchase analytics for the tutorial step
		if (AppManager.Instance.ActiveGame.IsTutorial)
		{
			string sBuyLocation = string.Format("Round_{0}_Batter_{1}", AppManager.Instance.ActiveGame.TutorialStep + 1, iTutorialAttemptsOnThisStep + 1);
			int iCost;
			
			if (AppManager.Instance.ActiveGame.TutorialStep == 0)
			{
				iCost = 3;
			}
			else if (AppManager.Instance.ActiveGame.TutorialStep == 1)
			{
				iCost = 6;
			}
			else
			{
				iCost = 9;
			}
			
			GameAnalytics.ReportTutorialStepCompleted(sBuyLocation, iCost);
		}
	
		if(this.bNeedToDismissDefendingPositioningMessage)
		{
			DismissDefendingPositioningMessage();
		}
		
		SetState(8);
	}

	

	
	// tutorial
	
	void DismissTutorialPopup()		
	{
		// The umpire call plays only once, on step 0 with no outs, because bTutorialPlayBallYelled
		// is kept set afterwards. Step analytics are sent only on the first attempt of a step.
		// Steps 3 and above end the tutorial and load the menu; earlier steps go to state 7.
		if (AppManager.Instance.ActiveGame.TutorialStep == 0 && AppManager.Instance.ActiveGame.Scoreboard.Outs == 0 && !this.bTutorialPlayBallYelled)
		{
			this.bTutorialPlayBallYelled = true;
			soundManager.PlayUmpPlayBall(Vector3.zero);
		}
	
		if (iTutorialAttemptsOnThisStep == 0)
		{
			string sBuyLocation;
			int iCost;
			
			switch (AppManager.Instance.ActiveGame.TutorialStep)
			{
			case 0:
			default:
				sBuyLocation = "Welcome_Learn";
				iCost = 1;
				break;
				
			case 1:
				sBuyLocation = "Nice_Hit";
				iCost = 5;
		 		break;
		 		
			case 2:
				sBuyLocation = "Good_Swing";
				iCost = 8;
				break;
				
			case 3:
				sBuyLocation = "Great_Job";
				iCost = 11;
				break;
			}
			
			GameAnalytics.ReportTutorialStepCompleted(sBuyLocation, iCost);
		}
		
		if (AppManager.Instance.ActiveGame.TutorialStep >= 3)
		{
			Stop();
			Loading.LoadMenu();
		}
		else
		{
			SetState(7);
		}
	}

	/// <summary>
	/// Raising the attempt count stops DismissTutorialPopup from reporting the step again and moves
	/// the attempt number in DismissBatterPopup's label.
	/// </summary>
	void DismissTutorialTryAgainPopup()
	{
		iTutorialAttemptsOnThisStep ++;
	
		SetState(SHOW_TUTORIAL_DIALOG_FOR_CURRENT_STEP); 
	}




#region #if DEBUG

	/// <summary>
	/// Draws only in play mode. The white sphere is the target point and the red spheres and lines
	/// are the trajectory. The green sphere is the hit position, shown only when that position is
	/// not zero. The blue sphere is the target-box point for the hit coordinates truncated to int.
	/// </summary>
	private void OnDrawGizmos()
	{
		if (Application.isPlaying)
		{
			Gizmos.color = Color.white;
			Gizmos.DrawSphere(targetWorldPoint, 0.2f);
			
			if (targetTrajectory != null && targetTrajectory.Count > 0)
			{
				// The loop stops one short so that pathIndex+1 stays in range. The last point gets
				// its sphere after the loop, and a single-point trajectory gets only that sphere.
				for (int pathIndex = 0; pathIndex < targetTrajectory.Count-1; pathIndex++)
				{
					Gizmos.color = Color.red;
					Gizmos.DrawSphere(targetTrajectory[pathIndex], 0.2f);
					Gizmos.DrawLine(targetTrajectory[pathIndex], targetTrajectory[pathIndex+1]);
				}
				Gizmos.DrawSphere(targetTrajectory[targetTrajectory.Count-1], 0.2f);
			}
			
			if (hitPosition != Vector3.zero)
			{
				Gizmos.color = Color.green;
				Gizmos.DrawSphere(hitPosition, 0.5f);
			}
			
			Gizmos.color = Color.blue;
			Gizmos.DrawSphere(baseballSim.targetBox.CalculateTargetWorldPoint((int)hitPosX, (int)hitPosY), 0.3f);
		}
	}
#endregion	









	void ChangePitcherAction()				
	{
		SetState(GameplayManager.STATE_SHOW_PITCHER_SELECTION);
	}

	void ChangePitcherUseEnergyBar()
	{
		AppManager.Instance.StorageManager.UseConsumable(GameplayManager.CONSUMABLE_CATEGORY_ENERGY_BAR, OnUseEnergyBar);
	}

	/// <summary>
	/// If no one-item energy bar pack is configured, nothing happens and the state does not change.
	/// </summary>
	void ChangePitcherPurchaseAndUseEnergyBar()
	{
		ConsumablePack consumablePack = null;
		
		consumablePack = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory(GameplayManager.CONSUMABLE_CATEGORY_ENERGY_BAR);

		if (consumablePack != null)
		{
			AppManager.Instance.StorageManager.BuyConsumablePack(consumablePack, OnBuyAnEnergyBarToUse, true);
		}
	}

	/// <summary>
	/// On success the bar is used through ChangePitcherUseEnergyBar and the purchase is reported as
	/// in the ice wrap flow. On failure the currency dialog returns the user to the energy bar
	/// offer.
	/// </summary>
	public void OnBuyAnEnergyBarToUse(bool success)
	{
		if (success)
		{
			ChangePitcherUseEnergyBar();

			ConsumablePack consumablePack = null;
			
			consumablePack = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory(GameplayManager.CONSUMABLE_CATEGORY_ENERGY_BAR);		
			int iPrice = consumablePack.GetPriceForUser();
			bool bIsHardCurrency = (consumablePack.PriceCurrencyType == ECurrencyType.HARD);
			GameAnalytics.ReportCurrencySpentOnAnItem(bIsHardCurrency, iPrice, consumablePack.Name, RewardsManager.GetInternalNameForRewardType(RewardType.EnergyBar));
		}
		else
		{
			HUDController.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode, OnEnergyBarPurchaseCurrencyComplete);
		}
	}


	void OnEnergyBarPurchaseCurrencyComplete(bool success)
	{
		SetState(STATE_SHOW_DO_YOU_WANT_TO_BUY_AN_ENERGY_BAR);
	}

	void OnTournamentRestartPurchaseCurrencyComplete(bool success)
	{
		SetState(STATE_SHOW_DO_YOU_WANT_TO_BUY_ANOTHER_CHANCE_IN_TOURNAMENT_GAME);
	}


	/// <summary>
	/// On success, the Middle half picks the visiting team and every other half picks the home
	/// team. That team's current pitcher has one inning taken off, so 3 innings pitched becomes 2.
	/// The session ends whether or not the bar was used.
	/// </summary>
	public void OnUseEnergyBar(bool success)
	{
		if (success)
		{
			TeamData team;
			if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Middle)
			{
				team = AppManager.Instance.ActiveGame.VisitingTeam;
			}
			else
			{
				team = AppManager.Instance.ActiveGame.HomeTeam;
			}

			team.CurrentPitcherInningsPitched--;

			GameAnalytics.ReportConsumableUsed(false, true, false, false);
		}
		
		SetState(STATE_END_OF_CURRENT_SESSION);			
	}

	
	void ChangePitcherKeepGoing()			
	{
		SetState(STATE_END_OF_CURRENT_SESSION);
	}
	
	/// <summary>
	/// Brings in a new pitcher with the argument true, then shows the confirmation.
	/// ChangePitcherSelectionChoice2 passes false instead.
	/// </summary>
	void ChangePitcherSelectionChoice1()	
	{
		baseballSim.ManualPutInNewPitcher(true);
		SetState(STATE_SHOW_PITCHING_CHANGE_CONFIRMATION);			
	}
	
	void ChangePitcherSelectionChoice2()	
	{
		baseballSim.ManualPutInNewPitcher(false);
		SetState(STATE_SHOW_PITCHING_CHANGE_CONFIRMATION);			
	}
	
	void ChangePitcherSelectionKeepGoing()	
	{
		SetState(STATE_SHOW_PITCHER_STATUS);			
	}
	
	
	/// <summary>
	/// Puts pinchHitter1 in for the batting team (top means visiting, otherwise home) and restricts
	/// the organ cheer for the next batter. The strategy dialog opens if a bunt, steal or
	/// pinch-runner choice exists; otherwise the game goes to state 7.
	/// </summary>
	void ChangePinchHitterSelectionChoice1()				
	{
		TeamData team;
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			team = AppManager.Instance.ActiveGame.VisitingTeam;
		}
		else
		{
			team = AppManager.Instance.ActiveGame.HomeTeam;
		}

		baseballSim.ManualPutInPinchHitter(pinchHitter1, team);

		this.bRestrictOrganCheerForNextBatter = true;
		
		if (baseballSim.ShouldUserGetChoiceForBunt() || 
		    baseballSim.ShouldUserGetChoiceForSteal() || 
		    baseballSim.ShouldUserGetChoiceForPinchRunner())			
		{
			SetState(STATE_SHOW_CHOOSE_STRATEGY_DIALOG);
		}
		else
		{
			SetState(7);			
		}
	}
	
	/// <summary>
	/// Same flow as ChangePinchHitterSelectionChoice1, but with pinchHitter2.
	/// </summary>
	void ChangePinchHitterSelectionChoice2()				
	{
		TeamData team;
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			team = AppManager.Instance.ActiveGame.VisitingTeam;
		}
		else
		{
			team = AppManager.Instance.ActiveGame.HomeTeam;
		}

		baseballSim.ManualPutInPinchHitter(pinchHitter2, team);

		this.bRestrictOrganCheerForNextBatter = true;
		
		if (baseballSim.ShouldUserGetChoiceForBunt() || 
		    baseballSim.ShouldUserGetChoiceForSteal() || 
		    baseballSim.ShouldUserGetChoiceForPinchRunner())			
		{
			SetState(STATE_SHOW_CHOOSE_STRATEGY_DIALOG);
		}
		else
		{
			SetState(7);			
		}		
	}
	
	/// <summary>
	/// Keeps the current batter but still sets the cheer restriction. The strategy dialog always
	/// opens here, without checking for choices.
	/// </summary>
	void ChangePinchHitterSelectionKeepGoing()				
	{
		this.bRestrictOrganCheerForNextBatter = true;
		
		SetState(STATE_SHOW_CHOOSE_STRATEGY_DIALOG);
	}
	
	
	
	/// <summary>
	/// Puts pinchHitter1 in as a runner for the batting team, chosen by inning half as for pinch
	/// hitters, then shows the runner change confirmation.
	/// </summary>
	public void ChangePinchRunnerSelectionChoice1()
	{
		TeamData team;
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			team = AppManager.Instance.ActiveGame.VisitingTeam;
		}
		else
		{
			team = AppManager.Instance.ActiveGame.HomeTeam;
		}
		
		baseballSim.ManualPutInPinchRunner(pinchHitter1, team);
		
		this.bRestrictOrganCheerForNextBatter = true;
		
		SetState(STATE_SHOW_RUNNER_CHANGE_CONFIRMATION);			
	}
	
	public void ChangePinchRunnerSelectionChoice2()
	{
		TeamData team;
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			team = AppManager.Instance.ActiveGame.VisitingTeam;
		}
		else
		{
			team = AppManager.Instance.ActiveGame.HomeTeam;
		}
		
		baseballSim.ManualPutInPinchRunner(pinchHitter2, team);
		
		this.bRestrictOrganCheerForNextBatter = true;
		
		SetState(STATE_SHOW_RUNNER_CHANGE_CONFIRMATION);			
	}

	
	

	/// <summary>
	/// The game is always marked dirty. While the user has fewer than 2 overall wins, the method
	/// returns at once and no hit result is recorded. If the final hit angle is below 0 or above
	/// 90, any result not listed is saved as Foul. For example, angle 95 with a non-listed result
	/// saves Foul, while angle 95 with Strikeout stays Strikeout. The write itself happens only on
	/// the random silent-save roll.
	/// </summary>
	public void StoreGameHitResult()
	{
		AppManager.Instance.ActiveGame.IsDirtyAndNeedsSave = true;
		
		if (AppManager.Instance.StorageManager.UserData.UserStatData.OverallWins < 2)
		{
			return;
		}
	
		AppManager.Instance.ActiveGame.DataSavedWhenHitResultDetermined = true;
			
		AppManager.Instance.ActiveGame.SavedHitResult = baseballSim.hitResult;
		if(baseballSim.fFinalHitAngleUsed < 0 || baseballSim.fFinalHitAngleUsed > 90)
		{
			switch(baseballSim.hitResult) 
			{
			case BaseballSim.EHitResult.Walk:
			case BaseballSim.EHitResult.Strikeout:
			case BaseballSim.EHitResult.SafeGoingForExtraBase:
			case BaseballSim.EHitResult.OutGoingForExtraBase:
			case BaseballSim.EHitResult.SafeOnSteal:
			case BaseballSim.EHitResult.OutOnSteal:
			case BaseballSim.EHitResult.BuntPopout:
			case BaseballSim.EHitResult.SafeOnPickoff:
			case BaseballSim.EHitResult.OutOnPickoff:
			case BaseballSim.EHitResult.WildPitch:
			case BaseballSim.EHitResult.PassedBall:
			case BaseballSim.EHitResult.Popout:
			case BaseballSim.EHitResult.Foulout:
			case BaseballSim.EHitResult.None:
				// these I dont expect to be defendied
				break;								
			default:
				// so we dont take off the foul off the hip
		   		AppManager.Instance.ActiveGame.SavedHitResult = BaseballSim.EHitResult.Foul;		
				break;							
			}
		}
		
		if (DoesItMakeSenseToTelbetoForUsToDoASilentSave())
		{
			AppManager.Instance.ActiveGame.IsDirtyAndNeedsSave = false;
			AppManager.Instance.StorageManager.SaveActiveGameHitResult(null);
		}
	}
	
	/// <summary>
	/// Clears the hit-result flag so the next save is a full game save. The write happens on the
	/// random roll or when forced, and has no completion callback.
	/// </summary>
	public void StoreGameSilent(bool bForceSilentSaveNoMatterWhat = false)
	{
		AppManager.Instance.ActiveGame.IsDirtyAndNeedsSave = true;
 
   	    AppManager.Instance.ActiveGame.DataSavedWhenHitResultDetermined = false;

		if (DoesItMakeSenseToTelbetoForUsToDoASilentSave() || bForceSilentSaveNoMatterWhat)
		{
			AppManager.Instance.ActiveGame.IsDirtyAndNeedsSave = false;
			AppManager.Instance.StorageManager.SaveActiveGame(null);
		}
	}
	
	/// <summary>
	/// Random.Range with int arguments leaves out the upper bound, so the roll is 0 to 99. A
	/// configured value of 25 passes 25 of the 100 rolls, 0 never passes, and 100 or more always
	/// passes.
	/// </summary>
	public bool DoesItMakeSenseToTelbetoForUsToDoASilentSave()
	{
		if (UnityEngine.Random.Range(0, 100) < AppManager.Instance.StorageManager.Configuration.MiscGameConfig.ChanceOfHitResultOrOtherSilentGameSave)
		{
			return true;
		}

		return false;
	}	
	
	
	/// <summary>
	/// Always saves, with network progress shown. OnStoreGame receives the result.
	/// </summary>
	public void StoreGameToServer()
	{
		AppManager.Instance.ActiveGame.DataSavedWhenHitResultDetermined = false;
		
		HUDController.Instance.ShowNetworkProgress();
		AppManager.Instance.ActiveGame.IsDirtyAndNeedsSave = false;
		AppManager.Instance.StorageManager.SaveActiveGame(OnStoreGame);
	}
}
