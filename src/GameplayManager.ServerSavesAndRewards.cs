using System;
using UnityEngine;
using Zenmetor;
using Zenmetor.Localization;

public partial class GameplayManager : MonoBehaviour
{
	void OnStoreGame( Boolean success )
	{
		HUDController.Instance.HideNetworkProgress();
		
		if( success )
		{
			// In the case of a From Server Game and a To Server Game
			if( ((AppManager.Instance.ActiveGame.Matchup == MatchType.Friend) ||
			     (AppManager.Instance.ActiveGame.Matchup == MatchType.RandomOpponent) ||
			     (AppManager.Instance.ActiveGame.Matchup == MatchType.Rematch)) )
			{
				// Only Send Push if this wasn't the last turn of the game where it was us completing it.  If not the last turn, then we always want to send push.
				// But, if it was the last turn and we just completed it, then don't need to send push, since it will be manually retrieved the next time we start the app.
				
				// But we don't want to send a turn notification if the game is complete and we just played the last of the team's turns in the game.
				// Luckily our logic inside this method's bool value can handle this.
				if( !AppManager.Instance.ActiveGame.Complete ||
				    !AppManager.Instance.ActiveGame.VisitingTeamUserDataPostGameUpdate ||
				    !AppManager.Instance.ActiveGame.HomeTeamUserDataPostGameUpdate )
				{
					AppManager.Instance.StorageManager.SendTurnPushNotification( AppManager.Instance.ActiveGame.OpponentID(
						AppManager.Instance.StorageManager.UserData.ID), String.Format(Strings.GetString("Your Move with {0}!"),
					                                                           AppManager.Instance.StorageManager.UserData.Name),
					                                                            (!AppManager.Instance.ActiveGame.HomeTeamUserDataPostGameUpdate), null);
				} // End game isn't complete
			}
			
			// Simulation is checked first. When the next half inning is simulated, the rewards,
			// not-your-turn popup and interstitial below are all skipped for this store.
			if( SeeIfTheUpcomingHalfInningShouldBeSimulated() )
			{
				AppManager.Instance.GameManager.
					UpdateScoreboardForNewInning( AppManager.Instance.ActiveGame, true );
				SetState( STATE_DO_SIMULATION_FOR_HALF_INNING );
			}
			else
			{
				// Update Scoreboard and Command Panel
				if( AppManager.Instance.ActiveGame.SimulatePartsOfGame )
				{
					if( AppManager.Instance.ActiveGame.Complete )
					{
						// Here, we need to see if we got any reward for the game.  If not, we don't need to show the reward popup.
						if( bRewardJustDetermined )
						{
							// We just won a playoff series for highest division or were promoted
							if( UserWonPlayoffSeries() )
								SetState(50);
							else
								SetState( STATE_SHOW_REWARDS_AND_PROGRESSION_STATUS );
						}
						else
						{
							HUDController.Instance.ShowNotYourTurnPopup( DismissNotYourTurnPopup, false );
						}
					}
					else
					{
						// Update Scoreboard and Command Panel
						AppManager.Instance.GameManager.
							UpdateScoreboardForNewInning( AppManager.Instance.ActiveGame, false );
						
						SetState( STATE_SHOW_START_OF_INNING );
					}
				}
				else
				{
					if( bRewardJustDetermined )
					{
						if( UserWonPlayoffSeries() )
							SetState(50);
						else
							SetState( STATE_SHOW_REWARDS_AND_PROGRESSION_STATUS );
					}
					else
					{
						HUDController.Instance.ShowNotYourTurnPopup( DismissNotYourTurnPopup, false );
					}
				}
				
				// interstitial after certain actions
				if( AppManager.Instance.ActiveGame.Complete )
				{
					if( AppManager.Instance.ActiveGame.DidCurrentUserWon() )
						AppManager.Instance.ShowInterstitial( "mission_complete" );
					else
						AppManager.Instance.ShowInterstitial( "mission_fail" );
				}
			}
		}
		else
		{
			// Do Network Error Retry
			HUDController.Instance.ShowNetworkRetry( StoreGameToServer );
		}
	}
	
	public void SaveUserStatsToServer()
	{
		HUDController.Instance.ShowNetworkProgress();

		AppManager.Instance.StorageManager.SaveUserStatsData( UserStatsSaveComplete );
	}
	
	/// <summary>
	/// This is only true for a playoff simulation game in which the user just won the top-division
	/// championship or was promoted. State 50 then shows the team-level result instead of the
	/// progression screen.
	/// </summary>
	private Boolean UserWonPlayoffSeries()
	{
		Boolean bAUserWon = false;
		
		// Check to see if they won a playoff series - Highest Division Championship or Promotion.
		// If so, show different screen that is a team-level result, and not a user progression result
		if( AppManager.Instance.ActiveGame.Matchup == MatchType.PlayoffSimulation )
		{
			if( (AppManager.Instance.StorageManager.UserData.UserProgressionData.JustWonPlayoffsForHighestDivChampionship) ||
			    (AppManager.Instance.StorageManager.UserData.UserProgressionData.JustWonPlayoffsAndGotPromoted) )
			{
				bAUserWon = true;
			}
		}
		
		return bAUserWon;
	}
	
	public void UserStatsSaveComplete(Boolean bSuccess )
	{
		HUDController.Instance.HideNetworkProgress();
		
		if( bSuccess )
		{
			if( AppManager.Instance.RewardsManager.DoesGameTypeHaveRewards( AppManager.Instance.ActiveGame.Matchup ) )
			{
				// Check to see if we Resigned the game. If so, we don't get any rewards.
				if( AppManager.Instance.ActiveGame.ResignedBy != null &&
				    (AppManager.Instance.ActiveGame.ResignedBy == AppManager.Instance.StorageManager.UserData.ID) )
					SetState( STATE_END_OF_CURRENT_SESSION );
				else
					SetState( STATE_UPDATE_USER_REWARDS );
				
			}
			else
				SetState( STATE_END_OF_CURRENT_SESSION );
		}
		else
		{
			// Do Network Error Retry
			HUDController.Instance.ShowNetworkRetry( SaveUserStatsToServer );
		}
	}
	
	public void SaveUserProgressionToServer()
	{
		HUDController.Instance.ShowNetworkProgress();
		AppManager.Instance.StorageManager.SaveUserProgressionData( UserProgressionSaveComplete );
	}
	
	public void UserProgressionSaveComplete(Boolean bSuccess )
	{
		HUDController.Instance.HideNetworkProgress();
		
		if( bSuccess )
		{
			// After a championship or promotion, its rewards are determined and saved before the
			// stats update, so the stats step comes later in that chain.
			if( (AppManager.Instance.StorageManager.UserData.UserProgressionData.JustWonPlayoffsAndGotPromoted) ||
			    (AppManager.Instance.StorageManager.UserData.UserProgressionData.JustWonPlayoffsForHighestDivChampionship) )
				SetState( DETERMINE_AND_SAVE_PROGRESSION_CHAMPIONSHIP_REWARDS );
			else
				SetState( STATE_UPDATE_STATS_FOR_USER_TEAM_AND_PLAYERS );
		}
		else
		{
			// Do Network Error Retry
			HUDController.Instance.ShowNetworkRetry( SaveUserProgressionToServer );
		}
	}
	
	/// <summary>
	/// This flag decides whether a bracket or league save is followed by a progression save, or
	/// goes straight to the stats update. It stays set until it is changed here again.
	/// </summary>
	public void SetSaveProgressionFlagAfterTourneyOrLeagueSave( Boolean bSaveProg )
	{
		bSaveProgInfoAfterBracketOrLeagueSave = bSaveProg;
	}
	
	public void SaveUserBracketPlayoffToServer()
	{
		HUDController.Instance.ShowNetworkProgress();
		AppManager.Instance.StorageManager.SaveUserAttribute( AppManager.Instance.StorageManager.UserData.BracketTournamentData, UserBracketPlayoffSaveComplete );
	}
	
	public void UserBracketPlayoffSaveComplete( Boolean bSuccess )
	{
		HUDController.Instance.HideNetworkProgress();
		
		if( bSuccess )
		{
			if( bSaveProgInfoAfterBracketOrLeagueSave )
			{
				SaveUserProgressionToServer();
			}
			else
			{
				SetState( STATE_UPDATE_STATS_FOR_USER_TEAM_AND_PLAYERS );
			}
		}
		else
		{
			// Do Network Error Retry
			HUDController.Instance.ShowNetworkRetry( SaveUserBracketPlayoffToServer );
		}
	}
	
	public void UpdateUserPrimeEventLeaderboardData()
	{
		PrimeEventConfig primeEvent = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetByID (AppManager.Instance.StorageManager.UserData.PrimeEventData.PrimeEventID);

		// When the user's event is no longer in the configuration, the leaderboard entry and rank
		// fetch are skipped and only the event data is saved.
		if (primeEvent != null && primeEvent.ID == AppManager.Instance.StorageManager.UserData.PrimeEventData.PrimeEventID)
		{
			HUDController.Instance.ShowNetworkProgress();

			AppManager.Instance.StorageManager.SetEventLeaderboardEntry(AppManager.Instance.StorageManager.UserData.PrimeEventData.PrimeEventID,
         		AppManager.Instance.StorageManager.UserData.PrimeEventData.Score,
         		UserPrimeEventLeadboardDataSaveComplete);
		} else {
			SaveUserPrimeEventDataToServer();
		}
	}

	public void UserPrimeEventLeadboardDataSaveComplete( Boolean bSuccess )
	{
		HUDController.Instance.HideNetworkProgress();
		
		if( bSuccess )
		{
			UpdateUserLeaderboardRank();
		}
		else
		{
			// Do Network Error Retry
			HUDController.Instance.ShowNetworkRetry( UpdateUserPrimeEventLeaderboardData );
		}
	}

	public void UpdateUserLeaderboardRank() {
		AppManager.Instance.StorageManager.GetEventLeaderboardEntries(AppManager.Instance.StorageManager.UserData.PrimeEventData, UserPrimeEventUpdateUserLeaderboardRankCallback);
	}

	/// <summary>
	/// A null leaderboard is treated as a failed fetch and retried. Any non-null result moves on to
	/// saving the event data.
	/// </summary>
	public void UserPrimeEventUpdateUserLeaderboardRankCallback(UserPrimeEventData primeEvent, LeaderboardData leaderboardData) {
		if( leaderboardData != null )
		{
			SaveUserPrimeEventDataToServer();
		}
		else
		{
			// Do Network Error Retry
			HUDController.Instance.ShowNetworkRetry( UpdateUserLeaderboardRank );
		}
	}

	public void SaveUserPrimeEventDataToServer()
	{
		HUDController.Instance.ShowNetworkProgress();
		AppManager.Instance.StorageManager.SaveUserAttribute( AppManager.Instance.StorageManager.UserData.PrimeEventData, UserPrimeEventDataSaveComplete );
	}
	
	public void UserPrimeEventDataSaveComplete( Boolean bSuccess )
	{
		HUDController.Instance.HideNetworkProgress();
		
		if( bSuccess )
		{
			SetState( STATE_UPDATE_STATS_FOR_USER_TEAM_AND_PLAYERS );
		}
		else
		{
			// Do Network Error Retry
			HUDController.Instance.ShowNetworkRetry( SaveUserPrimeEventDataToServer );
		}
	}
	
	public void SaveLeagueInfoForLeagueAndLocalUserToServer(String LeagueID = null)
	{
		HUDController.Instance.ShowNetworkProgress();
		
		// With no argument the last league ID is reused, which lets the parameterless retry save
		// the same league again.
		if(LeagueID == null) LeagueID = _leagueID;
		
		_leagueID = LeagueID;
		_leagueDataToSave = AppManager.Instance.StorageManager.UserData.LeagueList.Get(LeagueID);
	
		// When the league is no longer in the user's list, the call reports failure, so a retry
		// prompt appears and repeats the same lookup.
		if( _leagueDataToSave != null )
			AppManager.Instance.StorageManager.UpdateLeagueUserData( _leagueDataToSave, UserLeagueSaveComplete );
		else
			UserLeagueSaveComplete( false );
	}
	
	public void UserLeagueSaveComplete( Boolean bSuccess )
	{
		HUDController.Instance.HideNetworkProgress();
		
		if( bSuccess )
		{
			if( bSaveProgInfoAfterBracketOrLeagueSave )
			{
				SaveUserProgressionToServer();
			}
			else
			{
				SetState( STATE_UPDATE_STATS_FOR_USER_TEAM_AND_PLAYERS );
			}
		}
		else
		{
			// Do Network Error Retry
			HUDController.Instance.ShowNetworkRetry( () => SaveLeagueInfoForLeagueAndLocalUserToServer() );
		}
	}
	
	
	/// <summary>
	/// These pass no callback, so the result is not awaited and neither progress nor retry UI is
	/// shown.
	/// </summary>
	public void SaveUserStatsToServerSilent()
	{
		AppManager.Instance.StorageManager.SaveUserStatsData( null );
	}
	
	public void SaveUserAchievementDataToServerSilent()
	{
		AppManager.Instance.StorageManager.SaveUserAchievementData(null);
	}
	
	#region Rewards
	/// <summary>
	/// These three categories are defined here; the other consumable categories used below come
	/// from the rest of the class.
	/// </summary>
	const String CONSUMABLE_CATEGORY_GREEN_RING = "Green Ring";
	const String CONSUMABLE_CATEGORY_BLUE_RING = "Blue Ring";
	const String CONSUMABLE_CATEGORY_PURPLE_RING = "Purple Ring";
	
	public void UpdateAndSaveUserDataForRewardTypeToServer()
	{
		HUDController.Instance.ShowNetworkProgress();

		// A game reward grants one item regardless of iRewardQuantity; only the currency cases use
		// the quantity. Any reward type not listed falls into the Nothing case and reports success
		// without saving.
		switch( reward )
		{
		default:
		case RewardType.Nothing:
			RewardsSaveComplete( true );
			break;
		case RewardType.SoftCurrency:
			AppManager.Instance.StorageManager.ApplyCurrencyDelta( ECurrencyType.SOFT, iRewardQuantity,
			                                               RewardsSaveComplete, false );
			break;
		case RewardType.HardCurrency:
			AppManager.Instance.StorageManager.ApplyCurrencyDelta( ECurrencyType.HARD, iRewardQuantity,
			                                               RewardsSaveComplete, false );
			break;
		case RewardType.Number1DraftPick:
		case RewardType.FirstRoundDraftPick:
		case RewardType.SecondRoundDraftPick:
		case RewardType.LateRoundDraftPick:
			String sRewardID;
			
			if( reward == RewardType.Number1DraftPick )
				sRewardID = "NumberOneDraftPick";
			else if( reward == RewardType.FirstRoundDraftPick )
				sRewardID = "FirstRoundDraftPick";
			else if( reward == RewardType.SecondRoundDraftPick )
				sRewardID = "SecondRoundDraftPick";
			else
				sRewardID = "LateRoundDraftPick";
			
			DraftPick draftPick = AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID( sRewardID );
			
			if( draftPick != null )
			{
				AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Items.Add( draftPick );
				AppManager.Instance.StorageManager.SaveDraftPicksOwned( bSaved =>
				{
					if( !bSaved )
						AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Items.Remove( draftPick );
					RewardsSaveComplete( bSaved );
				} );
			}
			else
			{
				// Don't do any reward.  Just say that the Reward Save works.
				reward = RewardType.Nothing;
				RewardsSaveComplete( true );
			}

			break;
		case RewardType.MysteryBox:
			MysteryBox mysteryBox = AppManager.Instance.StorageManager.Configuration.MysteryBoxes.FindByID( iRewardID );
			
			if( mysteryBox != null )
			{
				AppManager.Instance.StorageManager.UserData.MysteryBoxesOwned.Items.Add( mysteryBox );
				AppManager.Instance.StorageManager.SaveMysteryBoxesOwned( bSaved =>
				{
					if( !bSaved )
						AppManager.Instance.StorageManager.UserData.MysteryBoxesOwned.Items.Remove( mysteryBox );
					RewardsSaveComplete( bSaved );
				} );
			}
			else
			{
				// Don't do any reward.  Just say that the Reward Save works.
				reward = RewardType.Nothing;
				RewardsSaveComplete( true );
			}
			
			break;
		case RewardType.EnergyBar:
		case RewardType.BonusGame:
		case RewardType.IceWrap:
		case RewardType.FranchisePlayerCoin:
		case RewardType.GreenRing:
		case RewardType.BlueRing:
		case RewardType.PurpleRing:
			String categoryNameString;
			
			if( reward == RewardType.EnergyBar )
				categoryNameString = CONSUMABLE_CATEGORY_ENERGY_BAR;
			else if( reward == RewardType.BonusGame )
				categoryNameString = CONSUMABLE_CATEGORY_BONUS_GAME;
			else if( reward == RewardType.IceWrap )
				categoryNameString = CONSUMABLE_CATEGORY_ICE_WRAP;
			else if( reward == RewardType.FranchisePlayerCoin )
				categoryNameString = CONSUMABLE_CATEGORY_FRANCHISE_PLAYER_COIN;
			else if( reward == RewardType.GreenRing )
				categoryNameString = CONSUMABLE_CATEGORY_GREEN_RING;
			else if( reward == RewardType.BlueRing )
				categoryNameString = CONSUMABLE_CATEGORY_BLUE_RING;
			else if( reward == RewardType.PurpleRing )
				categoryNameString = CONSUMABLE_CATEGORY_PURPLE_RING;
			else
				break; // Leave switch statement if not a found custom consumable
			
			Consumable consumable = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory( categoryNameString );
			
			if( consumable != null )
			{
				AppManager.Instance.StorageManager.UserData.ConsumablesOwned.Items.Add( consumable );
				AppManager.Instance.StorageManager.SaveConsumablesOwned( bSaved =>
				{
					if( !bSaved )
						AppManager.Instance.StorageManager.UserData.ConsumablesOwned.Items.Remove( consumable );
					RewardsSaveComplete( bSaved );
				} );
			}
			else
			{
				// Don't do any reward.  Just say that the Reward Save works.
				reward = RewardType.Nothing;
				RewardsSaveComplete( true );
			}

			break;
		}
	}
	
	public void RewardsSaveComplete( Boolean bSuccess )
	{
		HUDController.Instance.HideNetworkProgress();
		
		if( bSuccess )
		{
			// Set a flag to show reward has been determined for display when playing again
			bRewardJustDetermined = true;
			
			SetState( STATE_END_OF_CURRENT_SESSION );
		}
		else
		{
			// Do Network Error Retry
			HUDController.Instance.ShowNetworkRetry( UpdateAndSaveUserDataForRewardTypeToServer );
		}
	}
	
	public void UpdateAndSaveUserDataProgressionLevelUpRewardsToServer( Boolean bStartAtBeginningOfProgressionRewards = false )
	{
		if( bStartAtBeginningOfProgressionRewards )
			iProgressionRewardToSaveNext = 1;
		else
		{
			// Each call after the first moves to the next of the three reward slots. The clamp at
			// 3 keeps an extra call on the last slot instead of running past it, and the default
			// case below treats any other value like slot 1.
			iProgressionRewardToSaveNext++;
			
			if( iProgressionRewardToSaveNext > 3 )
				iProgressionRewardToSaveNext = 3;
		}
		
		RewardType rewardTypeToSave;
		Int32 iRewardQuantityToSaveForType;
		String sRewardIDToSaveForType;
		
		switch( iProgressionRewardToSaveNext )
		{
		case 1:
		default:
			rewardTypeToSave = progressionReward1;
			iRewardQuantityToSaveForType = iProgressionReward1Quantity;
			sRewardIDToSaveForType = iProgressionReward1ID;
			break;
		case 2:
			rewardTypeToSave = progressionReward2;
			iRewardQuantityToSaveForType = iProgressionReward2Quantity;
			sRewardIDToSaveForType = iProgressionReward2ID;
			break;

		case 3:
			rewardTypeToSave = progressionReward3;
			iRewardQuantityToSaveForType = iProgressionReward3Quantity;
			sRewardIDToSaveForType = iProgressionReward3ID;
			break;
		}
		
		HUDController.Instance.ShowNetworkProgress();

		switch( rewardTypeToSave )
		{
		default:
		case RewardType.Nothing:
			UserProgressionRewardSaveComplete( true );
			break;
		case RewardType.SoftCurrency:
			AppManager.Instance.StorageManager.ApplyCurrencyDelta( ECurrencyType.SOFT, iRewardQuantityToSaveForType,
			                                               UserProgressionRewardSaveComplete, false );
			break;
		case RewardType.HardCurrency:
			AppManager.Instance.StorageManager.ApplyCurrencyDelta( ECurrencyType.HARD, iRewardQuantityToSaveForType,
			                                               UserProgressionRewardSaveComplete, false );
			break;
		case RewardType.Number1DraftPick:
		case RewardType.FirstRoundDraftPick:
		case RewardType.SecondRoundDraftPick:
		case RewardType.LateRoundDraftPick:
			String sRewardID;
			
			if( rewardTypeToSave == RewardType.Number1DraftPick )
				sRewardID = "NumberOneDraftPick";
			else if( rewardTypeToSave == RewardType.FirstRoundDraftPick )
				sRewardID = "FirstRoundDraftPick";
			else if( rewardTypeToSave == RewardType.SecondRoundDraftPick )
				sRewardID = "SecondRoundDraftPick";
			else
				sRewardID = "LateRoundDraftPick";
			
			DraftPick draftPick = AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID( sRewardID );
			
			if( draftPick != null )
			{
				// The loop adds one item per unit of quantity, so a quantity of 3 adds three
				// entries. A quantity of zero or less adds nothing but still saves the owned list.
				for( Int32 i = 1; i <= iRewardQuantityToSaveForType; i++ )
					AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Items.Add( draftPick );
				
				AppManager.Instance.StorageManager.SaveDraftPicksOwned( bSaved =>
				{
					if( !bSaved )
						for( Int32 j = 1; j <= iRewardQuantityToSaveForType; j++ )
							AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Items.Remove( draftPick );
					UserProgressionRewardSaveComplete( bSaved );
				} );
			}
			else
			{
				// Don't do any reward.  Just say that the Reward Save works.
				rewardTypeToSave = RewardType.Nothing;
				UserProgressionRewardSaveComplete( true );
			}
			
			break;
		case RewardType.MysteryBox:
			MysteryBox mysteryBox = AppManager.Instance.StorageManager.Configuration.MysteryBoxes.FindByID( sRewardIDToSaveForType );
			
			if( mysteryBox != null )
			{
				for( Int32 i = 1; i <= iRewardQuantityToSaveForType; i++ )
					AppManager.Instance.StorageManager.UserData.MysteryBoxesOwned.Items.Add( mysteryBox );
				
				AppManager.Instance.StorageManager.SaveMysteryBoxesOwned( bSaved =>
				{
					if( !bSaved )
						for( Int32 j = 1; j <= iRewardQuantityToSaveForType; j++ )
							AppManager.Instance.StorageManager.UserData.MysteryBoxesOwned.Items.Remove( mysteryBox );
					UserProgressionRewardSaveComplete( bSaved );
				} );
			}
			else
			{
				// Don't do any reward.  Just say that the Reward Save works.
				rewardTypeToSave = RewardType.Nothing;
				UserProgressionRewardSaveComplete( true );
			}
			
			break;
		case RewardType.EnergyBar:
		case RewardType.BonusGame:
		case RewardType.IceWrap:
		case RewardType.FranchisePlayerCoin:
		case RewardType.GreenRing:
		case RewardType.BlueRing:
		case RewardType.PurpleRing:
			String categoryNameString;
			
			if( rewardTypeToSave == RewardType.EnergyBar )
				categoryNameString = CONSUMABLE_CATEGORY_ENERGY_BAR;
			else if( rewardTypeToSave == RewardType.BonusGame )
				categoryNameString = CONSUMABLE_CATEGORY_BONUS_GAME;
			else if( rewardTypeToSave == RewardType.IceWrap )
				categoryNameString = CONSUMABLE_CATEGORY_ICE_WRAP;
			else if( rewardTypeToSave == RewardType.FranchisePlayerCoin )
				categoryNameString = CONSUMABLE_CATEGORY_FRANCHISE_PLAYER_COIN;
			else if( rewardTypeToSave == RewardType.GreenRing )
				categoryNameString = CONSUMABLE_CATEGORY_GREEN_RING;
			else if( rewardTypeToSave == RewardType.BlueRing )
				categoryNameString = CONSUMABLE_CATEGORY_BLUE_RING;
			else if( rewardTypeToSave == RewardType.PurpleRing )
				categoryNameString = CONSUMABLE_CATEGORY_PURPLE_RING;
			else
				break; // Leave switch statement if not a found custom consumable
			
			Consumable consumable = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory( categoryNameString );
			
			if( consumable != null )
			{
				for( Int32 i = 1; i <= iRewardQuantityToSaveForType; i++ )
					AppManager.Instance.StorageManager.UserData.ConsumablesOwned.Items.Add( consumable );
				
				AppManager.Instance.StorageManager.SaveConsumablesOwned( bSaved =>
				{
					if( !bSaved )
						for( Int32 j = 1; j <= iRewardQuantityToSaveForType; j++ )
							AppManager.Instance.StorageManager.UserData.ConsumablesOwned.Items.Remove( consumable );
					UserProgressionRewardSaveComplete( bSaved );
				} );
			}
			else
			{
				// Don't do any reward.  Just say that the Reward Save works.
				rewardTypeToSave = RewardType.Nothing;
				UserProgressionRewardSaveComplete( true );
			}
			
			break;
		}
	}
	
	public void UserProgressionRewardSaveComplete( Boolean bSuccess )
	{
		HUDController.Instance.HideNetworkProgress();
		
		if( bSuccess )
		{
			// See if More Rewards To Do or Not
			if( iProgressionRewardToSaveNext < 3 )
				UpdateAndSaveUserDataProgressionLevelUpRewardsToServer( false );
			else
				SetState( STATE_UPDATE_STATS_FOR_USER_TEAM_AND_PLAYERS );
		}
		else
		{
			// Do Network Error Retry
			iProgressionRewardToSaveNext--; // The retry advances to the next reward, so step back so the same reward is saved again.
			// Called with no argument, so the retry advances the index by one; the decrement above
			// cancels that, and the same reward is saved again. On a failed first reward the index
			// drops to 0 and the retry brings it back to 1.
			HUDController.Instance.ShowNetworkRetry( () => UpdateAndSaveUserDataProgressionLevelUpRewardsToServer() );
		}
	}
	#endregion
	
	public void DoPostPlayCameraCutIfApplicable()
	{
		CameraManager.State newState = baseballSim.GetPostPlayCameraStateToShow( cameraManager.state );
		
		// If we are changing camera states (which we should be since changeover is mandatory if playing a game on this feature)
		if( newState != cameraManager.state )
		{
			// Reset any tracking variables
			bCameraTrackingRunner = false;
			iIndexRunnerCameraTracking = 0;
			
			// Update Camera States and Tracking Objects For New Camera Modes
			switch( newState )
			{
			case CameraManager.State.Batting:
				cameraManager.SwitchToBattingMode();
				break;
			case CameraManager.State.FollowingBall:
				cameraManager.FollowBall( fieldingManager.Ball, fieldingManager.GetWallPosAndHeight( baseballSim.fFinalHitAngleUsed ) );
				break;
			case CameraManager.State.FollowingPlayer:
				// Index 0 is the batter and 1 to 3 are the runners on first to third. Any value
				// outside 0 to 2 follows the third-base runner.
				Int32 index = baseballSim.GetIndexOfBaserunnerToFollowPostPlay( didRunsScore );
				
				if( index == 0 )
				{
					cameraManager.FollowPlayer( fieldingManager.Batter );
					bCameraTrackingRunner = true;
					iIndexRunnerCameraTracking = 0;
				}
				else if( index == 1 )
				{
					cameraManager.FollowPlayer( fieldingManager.FirstBaseRunner );
					bCameraTrackingRunner = true;
					iIndexRunnerCameraTracking = 1;
				}
				else if( index == 2 )
				{
					cameraManager.FollowPlayer( fieldingManager.SecondBaseRunner );
					bCameraTrackingRunner = true;
					iIndexRunnerCameraTracking = 2;
				}
				else
				{
					cameraManager.FollowPlayer( fieldingManager.ThirdBaseRunner );
					bCameraTrackingRunner = true;
					iIndexRunnerCameraTracking = 3;
				}
				
				break;
			case CameraManager.State.InField:
				Int32 indexOfCloseup = baseballSim.GetIndexOfBaseCloseupToShowPostPlay();
				cameraManager.SwitchToInField( indexOfCloseup );
				break;
			case CameraManager.State.BaseCloseUp:
				indexOfCloseup = baseballSim.GetIndexOfBaseCloseupToShowPostPlay();
				cameraManager.SwitchToBaseCloseup( indexOfCloseup );
				break;
			default:
				break;
			}
		}
	}
	
	public void IfCameraFollowingBaserunnerWhoScoresFreezeCamera()
	{
		// Freeze/Slowdown the camera if it's following the runner that just scored.
		if( bCameraTrackingRunner )
		{
			Boolean bDidRunnerScore = false;
			
			// When lastBaseTouched is 4, the tracked runner has crossed home and scored.
			if( iIndexRunnerCameraTracking == 3 )
			{
				if( fieldingManager.ThirdBaseRunner.lastBaseTouched == 4 )
					bDidRunnerScore = true;
			}
			else if( iIndexRunnerCameraTracking == 2 )
			{
				if( fieldingManager.SecondBaseRunner.lastBaseTouched == 4 )
					bDidRunnerScore = true;
			}
			else if( iIndexRunnerCameraTracking == 1 )
			{
				if( fieldingManager.FirstBaseRunner.lastBaseTouched == 4 )
					bDidRunnerScore = true;
			}
			else // Batter Following
			{
				if( fieldingManager.Batter.lastBaseTouched == 4 )
					bDidRunnerScore = true;
			}
			
			// Do Freeze After Running Camera for a bit if Runner Scores
			if( bDidRunnerScore )
			{
				cameraManager.SwitchToFreezeMode();
				
				// Reset Tracking Values After Freezing Camera
				bCameraTrackingRunner = false;
				iIndexRunnerCameraTracking = 0;
			} // end freezing the camera
		}
	}
	
	private void UpdateGameDataAsNeededIfUserDataHasChanged()
	{
		// Determine team that just finished a turn & current state of details as of when they started turn
		TeamData teamPerformedTurn;
		Boolean bHasUserTeamDataBeenUpdatedThisGame;
		Boolean bDidUserTeamGenerateNewSubsSinceTheirPreviousTurn = false;
		
		// The top half means the visiting team just batted, because the team that performed the
		// turn is the one that batted. For a simulated-parts game only the visiting side's
		// first-turn flag is set and saved once, and nothing else here runs for that half.
		if( AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top )
		{
			// If a full game, nothing happens.  
			if( AppManager.Instance.ActiveGame.SimulatePartsOfGame )
			{
				// We just check to see if Visiting/Away Team just had a turn, making sure it was our turn.
				// If so, we update the flag permanently just like for a full game.  Then there's no completion popup.
				if( !AppManager.Instance.ActiveGame.VisitingTeamUserDataFirstTurnUpdate )
				{
					AppManager.Instance.ActiveGame.VisitingTeamUserDataFirstTurnUpdate = true;
					StoreGameSilent( false );
				}
				
				return; // We've saved things and are done with updates, so return
			}
			
			teamPerformedTurn = AppManager.Instance.ActiveGame.VisitingTeam;
			bHasUserTeamDataBeenUpdatedThisGame = AppManager.Instance.ActiveGame.VisitingTeamUserDataFirstTurnUpdate;
			
			// Must Check if an Ice Wrap was used to know we need to update to server after a regen
			if( bThisUserSuccessfullyUsedAnIceWrap && !bHasUserTeamDataBeenUpdatedThisGame )
				bDidUserTeamGenerateNewSubsSinceTheirPreviousTurn = true;
		}
		else
		{
			teamPerformedTurn = AppManager.Instance.ActiveGame.HomeTeam;
			bHasUserTeamDataBeenUpdatedThisGame = AppManager.Instance.ActiveGame.HomeTeamUserDataFirstTurnUpdate;
		}
		
		// Check to See if Maybe Underlying User Data Has Changed
		// If it has changed we just want to know that they had ANY changes.
		if( !Gameplan.AreTwoGameplansTheSame( teamPerformedTurn.Gameplan, AppManager.Instance.StorageManager.UserData.Gameplan ) )
		{
			teamPerformedTurn.Gameplan = AppManager.Instance.StorageManager.UserData.Gameplan;
			bDidUserTeamGenerateNewSubsSinceTheirPreviousTurn = true;
		}
		
		if( !UpgradesOwned.AreTwoSetsOfUpgradeLevelsTheSame( teamPerformedTurn.UpgradesOwned, AppManager.Instance.StorageManager.UserData.UpgradesOwned ) )
		{
			teamPerformedTurn.UpgradesOwned = AppManager.Instance.StorageManager.UserData.UpgradesOwned;
			bDidUserTeamGenerateNewSubsSinceTheirPreviousTurn = true;
		}
		
		// Update Is This Team The Away/Visiting Team or The Home Team & Is The Division Rank Different Now?
		// If it is different, we will make sure to save the updated progression info.
		if( teamPerformedTurn == AppManager.Instance.ActiveGame.VisitingTeam )
		{
			if( AppManager.Instance.ActiveGame.VisitingTeamDivisionRank != AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank )
			{
				AppManager.Instance.ActiveGame.VisitingTeamDivisionRank = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;
				bDidUserTeamGenerateNewSubsSinceTheirPreviousTurn = true;
			}
		}
		else if( AppManager.Instance.ActiveGame.HomeTeamDivisionRank != AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank )
		{
			AppManager.Instance.ActiveGame.HomeTeamDivisionRank = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;
			bDidUserTeamGenerateNewSubsSinceTheirPreviousTurn = true;
		}
		
		// Handles Calculating Energy and Stamina Values Based on Last Save Date
		// We Only Want to Do This One Time When Game First Begins
		if( !bHasUserTeamDataBeenUpdatedThisGame )
		{
			String sPitcher;
			
			if( !RosterData.AreTwoRostersOtherThanStartingPitchersTheSame( teamPerformedTurn.RosterData, AppManager.Instance.StorageManager.UserData.RosterData ) )
			{
				RosterData.CopyRosterLineupSubsAndReliefPitchers( AppManager.Instance.StorageManager.UserData.RosterData, teamPerformedTurn.RosterData );
				
				// The batting order depends on the opposing pitcher: the home pitcher faces the
				// visiting team in the top half, and the visiting pitcher faces the home team
				// otherwise.
				if( AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top )
					sPitcher = AppManager.Instance.ActiveGame.HomeTeam.Pitcher;
				else
					sPitcher = AppManager.Instance.ActiveGame.VisitingTeam.Pitcher;
				
				AppManager.Instance.GameManager.SetBattingOrderForTeamGivenOpposingPitcher( teamPerformedTurn, sPitcher );
			}
			
			if( AppManager.Instance.StorageManager.UserData.DoesUserHaveActiveFranchisePlayers() )
			{
				if( teamPerformedTurn.FranchisePlayersInGame != null )
				{
					teamPerformedTurn.RosterData =
							InsertFranchiseRosterDataPlayersIntoTeamRosterForGame( AppManager.Instance.StorageManager.UserData.FranchiseRosterData,
					                                                              teamPerformedTurn.RosterData, teamPerformedTurn.FranchisePlayersInGame );
				}
				else
				{
					teamPerformedTurn.RosterData =
						InsertFranchiseRosterDataPlayersIntoTeamRosterForGame( AppManager.Instance.StorageManager.UserData.FranchiseRosterData,
					                                                    teamPerformedTurn.RosterData, null );
				}
				
				// We Need to Deduct a Game for This Player If They Bat At All While They Are On Cooldown
				bNeedToDeductFranchisePlayerGamesRemainingOnStartInning = true;
				
				if( AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top )
					sPitcher = AppManager.Instance.ActiveGame.HomeTeam.Pitcher;
				else
					sPitcher = AppManager.Instance.ActiveGame.VisitingTeam.Pitcher;
				
				AppManager.Instance.GameManager.SetBattingOrderForTeamGivenOpposingPitcher( teamPerformedTurn, sPitcher );
			}
			
			// Update User Data Restoration Flag Appropriately
			if( AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top )
				AppManager.Instance.ActiveGame.VisitingTeamUserDataFirstTurnUpdate = true;
			else
				AppManager.Instance.ActiveGame.HomeTeamUserDataFirstTurnUpdate = true;
			
			bDidUserTeamGenerateNewSubsSinceTheirPreviousTurn = true;
		} // End turn update
		
		// If Something Changed, Let's Store the Game to Server Silently
		if( bDidUserTeamGenerateNewSubsSinceTheirPreviousTurn )
		{
			StoreGameSilent( true );
		}
		
		// Go Ahead and Try to Save the Franchise Player Changes that Should Have Just Happened if Present
		if( bNeedToDeductFranchisePlayerGamesRemainingOnStartInning )
		{
			DeductFranchisePlayerGamesRemainingImmediately();
		}
	}
	
	public Boolean ShouldHalfInningBeSimulated( Int32 iInning, EInningHalf inningHalf )
	{
		Boolean bDoHalfInningSim = false;
		
		// Need if not complete or won't work right below.
		if( !AppManager.Instance.ActiveGame.Complete )
		{
			// Determine if the current Half Inning should be simulated
			if( AppManager.Instance.ActiveGame.SimulatePartsOfGame )
			{
				// Want to do Simulation of this Half Inning If Upcoming Top Half, Because for Pick-Your-AI-Win,
				// We know we are simulating back-and-forth.
				if( inningHalf == EInningHalf.Top )
					bDoHalfInningSim = true;
				else if( bUserWantsToAutoSimOneTurn )
					bDoHalfInningSim = true;
			}
			else if( bUserWantsToAutoSimOneTurn )
				bDoHalfInningSim = true;
		}
		
		return bDoHalfInningSim;
	}
	
	public Boolean SeeIfTheUpcomingHalfInningShouldBeSimulated()
	{
		Boolean bDoHalfInningSim = false;

		// Determine what the upcoming half inning that is coming up would be
		if( AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Middle )
			bDoHalfInningSim = ShouldHalfInningBeSimulated( AppManager.Instance.ActiveGame.Scoreboard.Inning,
			                                               EInningHalf.Bottom );
		else if( AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.End )
			bDoHalfInningSim = ShouldHalfInningBeSimulated( AppManager.Instance.ActiveGame.Scoreboard.Inning + 1,
			                                               EInningHalf.Top );
		
		return bDoHalfInningSim;
	}
	
	private Boolean IsHitAWideFoulThatWontBeCaught()
	{
		// A hit angle strictly between -25 and 115 is in play, and popouts can be caught, so both
		// return false. For example, an angle of 120 that is not a popout counts as a wide foul.
		if( ((baseballSim.fFinalHitAngleUsed > -25f) && (baseballSim.fFinalHitAngleUsed < 115f)) ||
		    (baseballSim.hitResult == BaseballSim.EHitResult.Popout) || (baseballSim.hitResult == BaseballSim.EHitResult.BuntPopout) )
		{
			return false;
		}
		
		return true;
	}
	
	private Boolean IsCameraRelativeHitAngleNearCornersOfField()
	{
		// The bounds are exclusive: 5 and 85 count as inside the field.
		if( (baseballSim.fCameraRelativeHitAngle > 85f) || (baseballSim.fCameraRelativeHitAngle < 5f) )
		{
			return true;
		}
		
		return false;
	}
	
	public Boolean ShouldPlayerBatterOrPlayerPitcherNameDisplaysBeUpdated()
	{
		// Batter and pitcher names stay fixed while a score, inning-end or game-end screen is
		// showing.
		if( (state == STATE_SHOW_UPDATED_SCORE) || (state == STATE_SHOW_END_OF_GAME) ||
		   (state == STATE_SHOW_END_OF_INNING) )
		{
			return false;
		}
		
		return true;
	}
}
