/*
 * Builds the store's deals screen as a vertical list of rows and handles the purchases started
 * from those rows. Refresh clears the table and appends sections in a fixed order: an optional
 * fan-rewards row, specialty or promotional packs, a suggested draft pick, the highest-rated free
 * agent, the least-upgraded coach, and the Bonus Game consumable packs. Any on-sale entry is
 * placed between a top and a bottom sale row. Purchase handlers store the item being bought in
 * private fields and start a purchase or save with a callback, and that callback reads the fields
 * back. Draft pick opening and free agent purchases both finish through OnDraftPickOpenComplete.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreDealsMenu : ShellMenu 
{
	/// <summary>
	/// The positional draft pick offer appears only when OverallWins is at least this value and a
	/// multiple of it, so at 5, 10, 15 wins.
	/// </summary>
	const int DISPLAY_POSITIONAL_DRAFT_PICKS_EVERY_X_WINS = 5;
	/// <summary>
	/// Each Add* method instantiates one of these prefabs and appends it to table.
	/// </summary>
	public GameObject 		draftPickNewItemPrefab;
	public GameObject 		freeAgentNewItemPrefab;
	public GameObject 		tradeNewItemPrefab;
	public GameObject		UpgradeItemPrefab;
	public GameObject		consumablePrefab;
	public GameObject		starterPackItemPrefab;
	public GameObject		whalePackItemPrefab;
	public GameObject		playerPacksItemPrefab;
	public GameObject		positionDraftPickItemPrefab;
	
	public GameObject 		saleTopItemPrefab;
	public GameObject 		saleBottomItemPrefab;
	public GameObject 		draftPicksHeaderPrefab;
	
	/// <summary>
	/// Refresh empties and refills this table, so the order of the Add* calls is the display order.
	/// </summary>
	public UIVTable  table;

	// Local variables
	private PlayerData 			_playerToBuy;
	/// <summary>
	/// Set together by OnDraftPickInfo or OnDraftPickBuy; OnDraftPickBuyComplete later reads the
	/// pick and the hard cost back for analytics.
	/// </summary>
	private DraftPick 			_draftPickToBuy;
	private TransactionDefinition _draftPickTransactionDef;
	private PriceObjectCurrency[] _draftPickCurrencyObjs;
	/// <summary>
	/// Sum of the HARD-currency price objects only; a value above zero is reported as a hard
	/// payment.
	/// </summary>
	private int _draftPickHardCost;
	/// <summary>
	/// Set by OnConsumableItemClick and read back in OnBuyConsumable once the purchase callback
	/// fires.
	/// </summary>
	private ConsumablePack		_productToBuy;
	/// <summary>
	/// The currency chosen on the free agent click; PlaceFreeAgentOnRoster uses it to pick which
	/// price to report.
	/// </summary>
	private ECurrencyType		_playerToBuyCurrencyType;
	private ERosterPositionType	_rosterPos;
	/// <summary>
	/// Set only after a pick is successfully popped from the owned list. PlaceFreeAgentOnRoster
	/// clears it so the shared completion skips draft pick analytics.
	/// </summary>
	private DraftPick			_draftPickOpened;
	/// <summary>
	/// Handed to GetPlayerFromDraftPick when a pick is opened.
	/// </summary>
	private List<string> draftPickExclusionList = new List<string>();
	
	public override void Init()
	{
		// The table must be initialised before Refresh clears and fills it.
		base.Init();
		table.Init();
		Refresh();
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
	}
	
	public override void OnExit()
	{
		base.OnExit();
	}

	public override void Refresh() 
	{
		table.Clear();
		// Resetting the scroll makes the rebuilt list start at its top.
		table.SetScrollY(0);

		/*//////////////////////// BEGIN FAN PERK /////////////////////////////*/
		UserData _userData = AppManager.Instance.StorageManager.UserData;
		// Returns null when no tiered spending event is visible, and then no fan row is added.
		UserTieredSpendingEventData eventData = _userData.UserTieredSpendingData.GetVisibleForRightNow();
		if( eventData != null )
		{
			AddFanRewardsItem( eventData );
		}
		/*//////////////////////// END FAN PERK /////////////////////////////*/

		if ( AppManager.Instance.StorageManager.Configuration.MiscAppConfig.SpecialtyPacksForceVisible )
		{
			// When the config forces it, a header and one row for every configured specialty pack
			// are added ahead of the division-based pack.
			AddHeader(Zenmetor.Localization.Strings.GetString("SPECIALTY PACKS"));
			foreach ( SpecialtyPack pack in AppManager.Instance.StorageManager.Configuration.SpecialtyPacks.Items )
			{
				AddWhalePackItem(pack);
			}
		}
		// A division-based pack takes the place of the "great deal" section. Without one, only
		// users with a DivisionRank above zero or any monetized purchase see that section.
		SpecialtyPack whalePack = AppManager.Instance.StorageManager.Configuration.SpecialtyPacks.GetDivisionBasedSpecialtyPackToShowNow();
		if ( whalePack != null )
		{
			AddWhalePackItem(whalePack);
		}
		else if( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank > 0 || AppManager.Instance.StorageManager.UserData.HasMonetizedCount > 0)
		{
			// Example: at 10 wins, 10 >= 5 and (10 - 5) % 5 == 0, so positional picks are shown.
			// At 7 wins, (7 - 5) % 5 == 2, so the player packs branch is tried instead.
			if(AppManager.Instance.StorageManager.Configuration.PositionBasedDraftPicks != null
			   && AppManager.Instance.StorageManager.Configuration.PositionBasedDraftPicks.Items != null
			   && AppManager.Instance.StorageManager.Configuration.PositionBasedDraftPicks.Items.Length > 0
			   && AppManager.Instance.StorageManager.UserData.UserStatData.OverallWins >= DISPLAY_POSITIONAL_DRAFT_PICKS_EVERY_X_WINS
			   && (AppManager.Instance.StorageManager.UserData.UserStatData.OverallWins - DISPLAY_POSITIONAL_DRAFT_PICKS_EVERY_X_WINS) % DISPLAY_POSITIONAL_DRAFT_PICKS_EVERY_X_WINS == 0)
			{
				AddHeader(Zenmetor.Localization.Strings.GetString("GREAT DEAL!"));
				AddPositionDraftPicksItem();
			}
			else if(AppManager.Instance.StorageManager.Configuration.PlayerPacks != null
			        && AppManager.Instance.StorageManager.Configuration.PlayerPacks.Items != null
			        && AppManager.Instance.StorageManager.Configuration.PlayerPacks.Items.Length > 0)
			{
				// Fallback used when positional picks are not due or not configured, provided
				// player packs exist.
				AddHeader(Zenmetor.Localization.Strings.GetString("GREAT DEAL!"));
				AddPlayerPacksItem();
			}
		}

		DraftPick dp;
		if ( AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank == 0 )
		{
			// They won't qualify for first round until division 1, don't even show. 
			// Just show second round if they have not yet hit division 1. 
			dp = AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID("SecondRoundDraftPick");
		} 
		else 
		{
			dp = AppManager.Instance.StorageManager.Configuration.DraftPicks.FindByID("FirstRoundDraftPick");	
		}
		// FindByID can return null, which skips the whole section. The header and sale rows are
		// added here, while AddDraftPickItem alone decides via EligibleToDisplay whether the pick
		// row appears.
		if ( dp != null )
		{
			AddHeader(Zenmetor.Localization.Strings.GetString("SUGGESTED DRAFT PICK"));
			if ( dp.IsCurrentlyOnSale() )
			{
				AddTopSaleItem();
			}
			AddDraftPickItem(dp);
			if ( dp.IsCurrentlyOnSale() )
			{
				AddBottomSaleItem();
			}
		}

		// Linear scan for the highest OverallRating. The strict comparison keeps the earlier id on
		// ties, so ratings [80, 85, 85] select index 1. An empty list skips the section.
		List<string> playersAvailable = AppManager.Instance.StoreManager.GetFreeAgentIds();
		if ( playersAvailable.Count > 0 )
		{
			int i;
			float best;
			string bestId;
			PlayerData currentPlayer = AppManager.Instance.StorageManager.PlayerDataList.getByID(playersAvailable[0]);
			best = currentPlayer.OverallRating;
			bestId = playersAvailable[0];
			for( i = 1 ; i < playersAvailable.Count ; i++ )
			{					
				currentPlayer = AppManager.Instance.StorageManager.PlayerDataList.getByID(playersAvailable[i]);
				if( currentPlayer.OverallRating > best )
				{
					best = currentPlayer.OverallRating;
					bestId = playersAvailable[i];
				}
			}
			AddHeader(Zenmetor.Localization.Strings.GetString("TOP FREE AGENT"));
			AddFreeAgentItem(bestId);
		}

		UpgradesOwned upgradesOwned = AppManager.Instance.StorageManager.UserData.UpgradesOwned;
		Upgrades upgrades = AppManager.Instance.StorageManager.Configuration.Upgrades;
		EUpgradeCategory recommendedCategory = new EUpgradeCategory();
		// Picks the coach category with the lowest owned level, checked in the order HittingCoach,
		// PitchingCoach, Trainer, BaseCoach. Ties keep the earlier one, so levels 3, 2, 2, 4 give
		// PitchingCoach with minLevel 2.
		int minLevel = upgradesOwned.GetUpgradeLevel(EUpgradeCategory.HittingCoach);
		recommendedCategory = EUpgradeCategory.HittingCoach;
		int tempLevel = upgradesOwned.GetUpgradeLevel(EUpgradeCategory.PitchingCoach);
		if( tempLevel < minLevel )
		{
			minLevel = tempLevel;
			recommendedCategory = EUpgradeCategory.PitchingCoach;
		}
		tempLevel = upgradesOwned.GetUpgradeLevel(EUpgradeCategory.Trainer);
		if( tempLevel < minLevel )
		{
			minLevel = tempLevel;
			recommendedCategory = EUpgradeCategory.Trainer;
		}
		tempLevel = upgradesOwned.GetUpgradeLevel(EUpgradeCategory.BaseCoach);
		if( tempLevel < minLevel )
		{
			minLevel = tempLevel;
			recommendedCategory = EUpgradeCategory.BaseCoach;
		}
		Upgrade upgrade = upgrades.GetByCategory(recommendedCategory);
		AddHeader(Zenmetor.Localization.Strings.GetString("RECOMMENDED COACH"));
		// The sale check uses the cost of the next level to buy. If the lowest coach is already at
		// max (for example minLevel 10 and maxLevel 10, so 11 > 10), no cost is looked up and no
		// sale rows appear, but the upgrade row is still added.
		int nextLevelForUpgrade = minLevel + 1;
		int maxLevel = AppManager.Instance.StorageManager.Configuration.UpgradeCosts.GetMaxLevel();
		bool onSale = false;
		if( nextLevelForUpgrade <= maxLevel )
		{
			UpgradeCost cost = AppManager.Instance.StorageManager.Configuration.UpgradeCosts.GetByLevel( nextLevelForUpgrade );
			if( cost.IsCurrentlyOnSale() )
			{
				AddTopSaleItem();
				onSale = true;
			}
		}
		AddUpgradeItem(upgrade.Category);
		if( onSale )
		{
			AddBottomSaleItem();
		}

		Consumables		consumables 	= AppManager.Instance.StorageManager.Configuration.Consumables;
		// Packs whose category matches the Bonus Game consumable are gathered into a fixed-size
		// array. Slots past packIndex stay null, and collection stops once the array is full.
		Consumable tempWildCard = consumables.FindByCategory("Bonus Game");
		if(tempWildCard != null)
		{
			ConsumablePack[] tempPacks = new ConsumablePack[ConsumablesMenu.MAX_PACKS_PER_CATEGORY];
			int packIndex = 0;
			foreach(ConsumablePack pack in AppManager.Instance.StorageManager.Configuration.ConsumablePacks.Items)
			{
				if(pack.Category == tempWildCard.Category)
				{
					tempPacks[packIndex] = pack;
					packIndex++;
					if(packIndex >= ConsumablesMenu.MAX_PACKS_PER_CATEGORY)
					{
						break;
					}
				}
			}
			// The section appears only when at least one matching pack was found.
			if(packIndex > 0)
			{
				AddHeader(Zenmetor.Localization.Strings.GetString("PLAY NOW BOOST"));
				if ( AreAnyOfThesePacksCurrentlyOnSale(tempPacks) )
				{
					AddTopSaleItem();
				}
				AddConsumableItem(tempPacks, tempWildCard);
				if ( AreAnyOfThesePacksCurrentlyOnSale(tempPacks) )
				{
					AddBottomSaleItem();
				}
			}
		}
	}
	
	/// <summary>
	/// The row comes from parent rather than a prefab; its component is initialised only if
	/// present.
	/// </summary>
	private void AddFanRewardsItem( UserTieredSpendingEventData utsed )
	{
		GameObject tieredSpender = parent.CreateFullFanRewardsItem();
		if ( tieredSpender != null )
		{
			table.AddItem(tieredSpender,null);
			
			SetForwardEventsTarget(tieredSpender, table.gameObject);
			
			TieredSpenderItem ts = tieredSpender.GetComponent<TieredSpenderItem>();
			if ( ts!=null )
			{
				ts.Init(utsed);
			}
		}
	}
	
	private void AddPlayerPacksItem()
	{
		UIButtonMessageWithParam[] buttons;
		int i;
		
		GameObject threePacksItem = (GameObject) Instantiate(playerPacksItemPrefab);
		if( threePacksItem != null )
		{
			table.AddItem(threePacksItem, null);
			SetForwardEventsTarget(threePacksItem, table.gameObject);
			// The true argument includes inactive children, so every button on the row sends its
			// message to this menu's GameObject.
			buttons = threePacksItem.GetComponentsInChildren<UIButtonMessageWithParam>(true);
			for( i = 0 ; i < buttons.Length ; i++ )
			{
				buttons[i].target = gameObject;
			}
		}
	}
	
	private void AddPositionDraftPicksItem()
	{
		GameObject positionDraftPicksItem = (GameObject) Instantiate(positionDraftPickItemPrefab);
		if( positionDraftPicksItem != null )
		{
			PositionDraftViewDialogItem positionItem = positionDraftPicksItem.GetComponent <PositionDraftViewDialogItem>();
			table.AddItem(positionDraftPicksItem, null);
			// The row's info action is wired to PositionalDraftPickInfoPressed, which opens the
			// parent's positional draft picks dialog.
			positionItem.Set(PositionalDraftPickInfoPressed);
			SetForwardEventsTarget(positionDraftPicksItem, table.gameObject);
		}
	}
	
	private void AddWhalePackItem( SpecialtyPack whalePack )
	{
		GameObject whalePackItem = (GameObject) Instantiate(whalePackItemPrefab);
		if( whalePackItem != null )
		{
			WhalePackItem item = whalePackItem.GetComponent<WhalePackItem>();
			table.AddItem(whalePackItem, null);
			item.Set(whalePack, OnWhalePackBuy);
			SetForwardEventsTarget(whalePackItem, table.gameObject);
		}
	}

	private void ThreePlayerSetsInfoPressed()
	{
		AppManager.Instance.GameSoundManager.PlayUISlide();
		parent.ShowThreePlayerPacksDialog();
	}
	
	private void PositionalDraftPickInfoPressed()
	{
		AppManager.Instance.GameSoundManager.PlayUISlide();
		parent.ShowPositionDraftPicksDialog();
	}
	
	private void OnWhalePackBuy( SpecialtyPack specialtyDivisionPack )
	{
		// A null pack does nothing. Otherwise the in-app purchase starts with the pack's product
		// id, then the click is reported.
		if ( specialtyDivisionPack != null )
		{
			AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero,true,false);
			ShellManager.Instance.StartIAPTransaction(specialtyDivisionPack.AppleIAPProductID);
			GameAnalytics.ReportSpecialtyPackClicked(specialtyDivisionPack);
		}
	}
	
	private void AddDraftPickItem(DraftPick dp)
	{
		// Picks not flagged EligibleToDisplay get no row.
		if ( dp.EligibleToDisplay )
		{
			GameObject dpni = (GameObject) Instantiate(draftPickNewItemPrefab);
			if( dpni != null )
			{
				DraftPickNewItem dpniS = dpni.GetComponent<DraftPickNewItem>();
				table.AddItem(dpni, null);
				dpniS.Set(dp);
				SetForwardEventsTarget(dpni, table.gameObject);

			}		
		}
	}
	
	private void OnDraftPickInfo(DraftPick dp)
	{
		// ProposeClick gates the handler; when it refuses, nothing is cached or shown.
		if ( !ShellManager.Instance.ProposeClick(this.gameObject.collider, 1) )
		{
			return;
		}
		_draftPickToBuy 		= dp;
		_draftPickTransactionDef = _draftPickToBuy.GetTransactionDefinition();
		_draftPickCurrencyObjs = _draftPickTransactionDef.CurrencyPriceObjects.ToArray();
		_draftPickHardCost 		= PriceObjectCurrency.GetTotalCost(_draftPickCurrencyObjs, ECurrencyType.HARD);
		// Same caching as OnDraftPickBuy, but this path passes true for the availability check and
		// false as the popup's second argument.
		if(AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp, 1, true))
		{
			parent.ShowDraftPickPopup( _draftPickToBuy, false, null, false, false);
		}
		else
		{
			parent.ShowNoPlayersAvailablePopup();
		}
	}
	
	private void OnDraftPickBuy(DraftPick dp)
	{
		if ( !ShellManager.Instance.ProposeClick(this.gameObject.collider, 1) )
		{
			return;
		}

		_draftPickToBuy 		= dp;
		_draftPickTransactionDef = _draftPickToBuy.GetTransactionDefinition();
		_draftPickCurrencyObjs 	= _draftPickTransactionDef.CurrencyPriceObjects.ToArray();
		_draftPickHardCost		= PriceObjectCurrency.GetTotalCost(_draftPickCurrencyObjs, ECurrencyType.HARD);

		// Users who own no picks yet get draft pick help disabled; OnDraftPickBuyComplete turns it
		// back on.
		if ( !AppManager.Instance.StorageManager.UserData.DoesUserOwnAnyDraftPicks() )
		{
            AppManager.Instance.StorageManager.UserData.bTemporarilyDisableDraftPickHelp = true;
		}
		if(AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp, 1, false))
		{
			parent.ShowDraftPickPopup( _draftPickToBuy, true, null, false, false);
		}
		else
		{
			parent.ShowNoPlayersAvailablePopup();
		}
	}
	
	/// <summary>
	/// The availability check comes first; when it fails, the method returns before the owned list
	/// is touched, so the pick stays owned.
	/// </summary>
	private void OnDraftPickOpen(DraftPick dp)
	{
		if(AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp, 1, false))
		{
			parent.ShowDraftPickPopup( dp, true, null, false, false);
		}
		else
		{
			parent.ShowNoPlayersAvailablePopup();
			return;
		}
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		// The pick is removed from the owned list. A null result means nothing was removed, and
		// the method hides the network progress indicator and returns.
		DraftPick popDraftPick = AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Pop( dp.ID );
		if(popDraftPick == null)
		{
			NetworkPopupsManager.Instance.HideNetworkProgress();
			return;
		}
		// The drawn player is recorded as inactive and saved before roster placement. Roster data
		// is saved only when AddNewlyAcquiredPlayerToTeam returns true.
		PlayerData playerData = AppManager.Instance.StoreManager.GetPlayerFromDraftPick(popDraftPick, draftPickExclusionList);
		_playerToBuy = playerData;
		AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.Add(playerData.ID);
		AppManager.Instance.StorageManager.SaveInactivePlayersData();
		bool wasMovedTeams = AppManager.Instance.StorageManager.UserData.AddNewlyAcquiredPlayerToTeam(_playerToBuy.ID, out _rosterPos);
		if(wasMovedTeams == true)
		{
			AppManager.Instance.StorageManager.SaveRosterInactivePlayersFranchiseRosterAndMaybeUserTieredSpendingData();
		}
		// Set just before the asynchronous save so that OnDraftPickOpenComplete can report which
		// pick was opened.
		_draftPickOpened = popDraftPick;
		// The save's callback hides the network progress shown above.
		AppManager.Instance.StorageManager.SaveDraftPicksOwned(OnDraftPickOpenComplete);
	}
	
	
	public void OnDraftPickBuyComplete(bool success)
	{
        // The help flag is cleared on both outcomes. Success reports the spend under the
        // FirstRoundDraftPick category name and then opens the pick; failure rebuilds the list.
        AppManager.Instance.StorageManager.UserData.bTemporarilyDisableDraftPickHelp = false;
		if(success)
		{
			GameAnalytics.ReportCurrencySpentOnAnItem(_draftPickHardCost > 0, _draftPickHardCost, _draftPickToBuy.Name, RewardsManager.GetInternalCategoryNameForRewardType(RewardType.FirstRoundDraftPick));
			OnDraftPickOpen(_draftPickToBuy);
		}
		else
		{
			Refresh();	
		}
	}
	
	public void OnDraftPickOpenComplete(bool success)
	{
		// Progress is hidden and menus are updated on every outcome, while the acquired dialog and
		// analytics appear only on success.
		NetworkPopupsManager.Instance.HideNetworkProgress();
		ShellManager.Instance.UpdateMenusAfterPlayerBought();
		if(success)
		{
			ShellManager.Instance.ShowDialogPlayerAcquired(_playerToBuy.ID, OnNotificationClose);
			if(_draftPickOpened != null)
			{
				GameAnalytics.ReportDraftPickOpen(_draftPickOpened.Name, _playerToBuy.OverallRating);
			}
		}
	}
	
	/// <summary>
	/// Close callback passed to the acquired and consumable dialogs; it does nothing.
	/// </summary>
	public void OnNotificationClose(bool success)
	{}
	
	
	private void AddTopSaleItem()
	{
		GameObject topSaleItem = (GameObject)Instantiate(saleTopItemPrefab);
		if( topSaleItem != null )
		{
			SaleTopItem item = topSaleItem.GetComponent<SaleTopItem>();
			table.AddItem(topSaleItem, null);
			item.Set(Zenmetor.Localization.Strings.GetString("SALE!"));
			SetForwardEventsTarget(topSaleItem, table.gameObject);
		}
	}
	private void AddBottomSaleItem()
	{
		GameObject bottomSaleItem = (GameObject)Instantiate(saleBottomItemPrefab);
		if( bottomSaleItem != null )
		{
			SaleBottomItem item = bottomSaleItem.GetComponent<SaleBottomItem>();
			table.AddItem(bottomSaleItem, null);
			// The bottom sale row shows the active sale's end date, or the storage manager's
			// current time when no sale is active.
			ItemSale itemSale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
			if(itemSale != null)
			{
				item.Set( itemSale.SaleEndDate );
			}
			else
			{
				item.Set( AppManager.Instance.StorageManager.CurrentDateTime() );
			}
			SetForwardEventsTarget(bottomSaleItem, table.gameObject);
		}
	}
	
	
	private void AddFreeAgentItem(string playerId)
	{
		GameObject freeAgentNewItem = (GameObject) Instantiate(freeAgentNewItemPrefab);
		if( freeAgentNewItem != null )
		{
			// The row is added only when the prefab carries a PlayerItem component.
			PlayerItem freeAgentNewItemS = freeAgentNewItem.GetComponent<PlayerItem>();
			if( freeAgentNewItemS != null )
			{
				table.AddItem(freeAgentNewItem, null);
				freeAgentNewItemS.Set(playerId);
				SetForwardEventsTarget(gameObject, table.gameObject);
			}		
		}
	}

	public void OnFreeAgentItemClick(PlayerData player, ECurrencyType type)
	{
		Debug.Log("Buying Free Agent");
		_playerToBuy 				= player;
		_playerToBuyCurrencyType 	= type;
		FreeAgentCost cost 			= AppManager.Instance.StoreManager.GetFreeAgentCost(player);

		// A one-player list is bought with the price in just one currency slot: the hard price
		// with soft 0 for HARD, otherwise the soft price with hard 0.
		List<PlayerData> players = new List<PlayerData>();
		players.Add(_playerToBuy);
		if( type == ECurrencyType.HARD)
		{
			AppManager.Instance.StorageManager.PurchasePlayerPack(players, null, null, 0, cost.HardCurrencyPrice, PlaceFreeAgentOnRoster);
		}
		else
		{
			AppManager.Instance.StorageManager.PurchasePlayerPack(players, null, null, cost.SoftCurrencyPrice, 0, PlaceFreeAgentOnRoster);
		}
	}
	
	public void PlaceFreeAgentOnRoster( bool bSuccess )
	{
		if ( bSuccess )
		{
			// The roster and inactive lists are saved only when the player was actually placed.
			bool addSuccess = AppManager.Instance.StorageManager.UserData.AddNewlyAcquiredPlayerToTeam( _playerToBuy.ID, out _rosterPos);
			if ( addSuccess )
			{
				AppManager.Instance.StorageManager.SaveRosterData();
				AppManager.Instance.StorageManager.SaveInactivePlayersData();
			}

			bool hardPayment;
			FreeAgentCost cost = AppManager.Instance.StoreManager.GetFreeAgentCost(_playerToBuy);
			int amount;
			if(_playerToBuyCurrencyType == ECurrencyType.HARD)
			{
				hardPayment = true;
				amount = cost.HardCurrencyPrice;
			}
			else
			{
				hardPayment = false;
				amount = cost.SoftCurrencyPrice;
			}
			// The item name reported is the star count, for example Stars = 3 gives "3 Stars".
			string tempString = string.Format("{0} Stars", cost.Stars); 
			GameAnalytics.ReportCurrencySpentOnAnItem(hardPayment, amount, tempString, "Free Agent");
		}
		// Runs on failure too, so progress is hidden and menus are updated; clearing the field
		// keeps draft pick open analytics from firing.
		_draftPickOpened = null;
		OnDraftPickOpenComplete(bSuccess);
	}
	
	
	private void AddUpgradeItem(EUpgradeCategory category)
	{
		GameObject specificItem = (GameObject)Instantiate(UpgradeItemPrefab);
		if(specificItem != null)
		{
			UpgradeItem upgradeItem = specificItem.GetComponent<UpgradeItem>();
			if(upgradeItem != null)
			{
				table.AddItem(specificItem, null);
				upgradeItem.Set(category);
			}
			SetForwardEventsTarget(this.gameObject, table.gameObject);
		}
		
	}
	
	
	private void AddConsumableItem( ConsumablePack[] aPacks, Consumable cType )
	{
		GameObject specificItem = (GameObject)Instantiate(consumablePrefab);
		if(specificItem != null)
		{
			ConsumableItem consumableItem = specificItem.GetComponent<ConsumableItem>();

			//reorder the sorting of the items.

			//bubble sort order
			bool swap = false;

			// Each slot j is compared with every later slot, so nulls move to the end and non-null
			// packs end up in ascending Quantity. Example: [50, null, 10] becomes [10, null, 50]
			// at j = 0 and [10, 50, null] at j = 1. The caller's array is reordered in place.
			for(int j = 0; j < ConsumablesMenu.MAX_PACKS_PER_CATEGORY - 1; j++)
			{
				for(int i = j + 1; i < ConsumablesMenu.MAX_PACKS_PER_CATEGORY; i++)
				{
					swap = false;
					if(aPacks[j] == null)
					{
						swap = true;
					}
					else if(aPacks[i] == null)
					{
						swap = false;
					}
					else if(aPacks[j].Quantity > aPacks[i].Quantity)
					{
						swap = true;
					}
					if(swap)
					{
						ConsumablePack temp = aPacks[j];
						aPacks[j] = aPacks[i];
						aPacks[i] = temp;
					}
				}
			}
			if(consumableItem != null)
			{
				table.AddItem(specificItem, null);
				consumableItem.Set(aPacks, ConsumablesMenu.MAX_PACKS_PER_CATEGORY, cType, OnConsumableItemClick);
			}

			SetForwardEventsTarget(specificItem, table.gameObject);
		}
	}
	
	private void OnConsumableItemClick( ConsumablePack consumablePack )
	{
		// The pack is kept in a field so that OnBuyConsumable can read it once the purchase
		// callback fires.
		_productToBuy = consumablePack;
		AppManager.Instance.StorageManager.BuyConsumablePack( consumablePack, OnBuyConsumable );
	}
	
	public void OnBuyConsumable(bool success)
	{
		// On success the dialog is shown, the list is rebuilt, and the spend is reported using the
		// price for this user; failure does nothing.
		if ( success )
		{
			ShellManager.Instance.ShowConsumeablePurchasedDialog(_productToBuy.Category, _productToBuy.Quantity, false, OnNotificationClose);
			Refresh();
			int amount = _productToBuy.GetPriceForUser();
			bool hardPayment = _productToBuy.PriceCurrencyType == ECurrencyType.HARD;
			GameAnalytics.ReportCurrencySpentOnAnItem(hardPayment, amount, _productToBuy.Name, RewardsManager.GetInternalNameForRewardType(RewardType.BonusGame));
		}
	}
	
	private void AddHeader(string title)
	{
		// Every section title is a row built from the draft picks header prefab.
		GameObject obj = (GameObject) Instantiate(draftPicksHeaderPrefab);
		if ( obj != null )
		{
			table.AddItem(obj, null);		
			DraftPicksHeader header = obj.GetComponent<DraftPicksHeader>();			
			header.Set(title);
			SetForwardEventsTarget(obj, table.gameObject);
		}
	}
	
	private bool AreAnyOfThesePacksCurrentlyOnSale(ConsumablePack[] apacks)
	{
		// Null slots are skipped. The method returns true at the first pack on sale and false for
		// an empty or all-null array.
		foreach ( ConsumablePack pack in apacks )
		{
			if ( pack != null && pack.IsCurrentlyOnSale() )
			{
				return true;
			}
		}
		return false;
	}
}
