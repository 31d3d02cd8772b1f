/*
 * Builds the store's vertical list of draft and free-agent offers and handles the purchases
 * started from its rows. Refresh clears the table and appends rows in a fixed order: a fan-rewards
 * row if an event is visible, then, depending on displayType, multi drafts, draft picks, the best
 * trade-for-pick offer and positional drafts, then player packs and free agents. Runs of
 * discounted items in the multi-draft and draft-pick sections are wrapped in sale top and bottom
 * bracket rows. BuyFreeAgent stores the chosen player and currency in fields that
 * PlaceFreeAgentOnRoster and OnDraftPickOpenComplete read later, so those callbacks rely on it
 * having run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenmetor.Localization;

public class StoreDraftPicksMenu : ShellMenu
{
	public enum EMenuDisplayType
	{
		All,
		DraftPicks,
		FreeAgents,
	}
	
	/// <summary>
	/// Selects which sections Refresh builds; All builds both the draft sections and the free-agent
	/// section.
	/// </summary>
	public EMenuDisplayType displayType=EMenuDisplayType.All;

	public GameObject multiDraftItemPrefab;
	public GameObject draftPickNewItemPrefab;
	public GameObject freeAgentNewItemPrefab;
	public GameObject tradeNewItemPrefab;
	public GameObject playerPacksItemPrefab;
	public GameObject positionDraftItemPrefab;
	public GameObject draftPicksHeaderPrefab;
	public GameObject saleTopBracketPrefab;
	public GameObject saleBottomBracketPrefab;
	public UIVTable table;
	
	/// <summary>
	/// Set by BuyFreeAgent and read by the purchase callbacks once the purchase finishes.
	/// </summary>
	private PlayerData _playerToBuy;
	private ECurrencyType _playerToBuyCurrencyType;
	private ERosterPositionType _rosterPos;
	/// <summary>
	/// Shared help indicator: AddDraftPicks hides it on each build and AddDraftPickItem creates it
	/// on first use or moves it onto a qualifying row.
	/// </summary>
	public GameObject helpItem;

	public override void Init()
	{
		base.Init();
		// The table must be initialised before Refresh adds rows to it.
		table.Init();
		Refresh();
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		table.SetScrollY(0);
	}
	
	public override void OnExit()
	{
		base.OnExit();
	}
	
	public override void Refresh()
	{
		// Every refresh rebuilds the whole list, so clearing first keeps rows from being
		// duplicated.
		table.Clear();
		table.SetScrollY(0);

		UserData ud = AppManager.Instance.StorageManager.UserData;
		// When an event is visible right now, its row is the first one in the list.
		UserTieredSpendingEventData userTieredSpendingEventData = ud.UserTieredSpendingData.GetVisibleForRightNow();
		if (userTieredSpendingEventData != null)
		{
			AddFanRewardsItem(userTieredSpendingEventData);
		}
		
		if (displayType == EMenuDisplayType.All || displayType == EMenuDisplayType.DraftPicks)
		{
			AddMultiDrafts();
			
			AddDraftPicks();
			
			// Keeps the tradeable pick with the highest TradeForPickEquivalentPlayerStarValue,
			// using a strict greater-than so ties keep the earliest; for values 3, 5, 5 the first
			// 5 wins. At most one trade row is shown.
			DraftPick tfdpd = null;
			foreach ( DraftPick dp in AppManager.Instance.StorageManager.Configuration.DraftPicks.Items)
			{
				if (AppManager.Instance.StoreManager.CanUserTradeForDraftPicks(dp))
				{
					if(tfdpd == null)
					{
						tfdpd = dp;
					}
					else if(dp.TradeForPickEquivalentPlayerStarValue > tfdpd.TradeForPickEquivalentPlayerStarValue)
					{
						tfdpd = dp;
					}
				}
			}
			if(tfdpd != null)
			{
				AddHeader (Strings.GetString("TRADES"));
				AddTradeForDraftPickItem (tfdpd);
			}
			
			AddPositionalDrafts();
		}
		if (displayType == EMenuDisplayType.All || displayType == EMenuDisplayType.FreeAgents)
		{
			List <string> _freeAgentIds = AppManager.Instance.StoreManager.GetFreeAgentIds();
			// The header depends only on free agents, so the player-packs row can appear without a
			// header when there are none.
			if(_freeAgentIds.Count > 0)
			{
				AddHeader (Strings.GetString("FREE AGENTS"));
			}
			
			if(AppManager.Instance.StorageManager.Configuration.PlayerPacks != null && AppManager.Instance.StorageManager.Configuration.PlayerPacks.Items != null && AppManager.Instance.StorageManager.Configuration.PlayerPacks.Items.Length > 0)
			{
				AddPlayerPacksItem();
			}

			foreach (string item in _freeAgentIds)
			{
				AddFreeAgentItem(item);
			}
		}
	}
	
	/// <summary>
	/// Adds multi drafts in sort-index order with sale brackets. needHeader means a draft-pick sale
	/// is active and no bracket is open; startedDiscounted means a bracket is open. With A and B on
	/// sale, C not, D on sale, the rows are top, A, B, bottom, C, top, D, bottom.
	/// </summary>
	private void AddMultiDrafts()
	{
		ItemSale sale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
		MultiDrafts multiDrafts = AppManager.Instance.StorageManager.Configuration.MultiDrafts;
		int count = multiDrafts.Items.Length;
		// With no items, or none able to display, the whole section is skipped, header included.
		if(count > 0 && multiDrafts.AtLeastOneMultiDraftCanDisplay())
		{
			AddHeader(Strings.GetString("MULTI DRAFTS"));
		}
		else
		{
			return;
		}
		
		bool needHeader = false;
		bool startedDiscounted = false;
		if(sale != null && sale.DraftPick)
		{
			needHeader = true;
		}
		
		// Sort indices run from 1 to count; a null from GetBySortIndex is a gap and is skipped.
		for(int i = 1; i <= count; i++)
		{
			MultiDraft md = multiDrafts.GetBySortIndex(i);
			
			//display
			if(md != null && md.EligibleToDisplay)
			{
				if(needHeader)
				{
					if(md.IsCurrentlyOnSale())
					{
						AddSaleTopBracket(string.Format(Strings.GetString("MULTI DRAFT SALE! UP TO {0}% OFF!"), sale.MaxPercentOff));
						needHeader = false;
						startedDiscounted = true;
					}
				}
				else if(startedDiscounted)
				{
					if(!md.IsCurrentlyOnSale())
					{
						AddSaleBottomBracket(sale.SaleEndDate);
						needHeader = true;
						startedDiscounted = false;
					}
				}
				// The item row is added after any bracket row, so an item that ends a sale run is
				// placed below the bottom bracket.
				AddMultiDraftItem(md);
			}
		}
		// Closes a bracket left open because the last displayed item was on sale.
		if(startedDiscounted)
		{
			AddSaleBottomBracket(sale.SaleEndDate);
			startedDiscounted = false;
		}
	}
	
	/// <summary>
	/// Uses the same bracket scheme as AddMultiDrafts, except that a pick the user already owns
	/// counts as not discounted, so it opens no bracket and closes an open one. needDraftPickHelp
	/// is passed from row to row so that at most one row receives the help indicator.
	/// </summary>
	private void AddDraftPicks()
	{
		DraftPicks dps = AppManager.Instance.StorageManager.Configuration.DraftPicks;
		int count = dps.Items.Length;
		if(count > 0)
		{
			AddHeader(Strings.GetString("DRAFT PICKS"));
		}
		if(helpItem != null)
		{
			// Hides any indicator from an earlier build; it is shown again only if a row
			// qualifies.
			helpItem.SetActive(false);
		}
		UserData ud = AppManager.Instance.StorageManager.UserData;
		bool needDraftPickHelp = ud.DoesUserNeedDraftPickHelp();

		ItemSale sale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
		bool needHeader = false;
		bool startedDiscounted = false;
		if(sale != null && sale.DraftPick)
		{
			needHeader = true;
		}
		
		for(int i = 1; i <= count; i++)
		{
			DraftPick dp = dps.GetBySortIndex(i);
			
			//display
			if(dp != null && dp.EligibleToDisplay)
			{
				if(needHeader)
				{
					if(dp.IsCurrentlyOnSale() && ud.DraftPicksOwned.Ownes(dp) == 0)
					{
						AddSaleTopBracket(string.Format(Strings.GetString("DRAFT PICK SALE! UP TO {0}% OFF!"), sale.MaxPercentOff));
						needHeader = false;
						startedDiscounted = true;
					}
				}
				else if(startedDiscounted)
				{
					if(!dp.IsCurrentlyOnSale() || ud.DraftPicksOwned.Ownes(dp) > 0)
					{
						AddSaleBottomBracket(sale.SaleEndDate);
						needHeader = true;
						startedDiscounted = false;
					}
				}
				// Becomes false once a row has taken the help indicator, so later rows skip it.
				needDraftPickHelp = AddDraftPickItem(dp, needDraftPickHelp);
			}
		}
		if(startedDiscounted)
		{
			AddSaleBottomBracket(sale.SaleEndDate);
			startedDiscounted = false;
		}
	}
	
	private void AddMultiDraftItem(MultiDraft md)
	{
		
		if (md.EligibleToDisplay)
		{
			GameObject itemRoot = (GameObject)Instantiate(multiDraftItemPrefab);
			if (itemRoot != null)
			{
				MultiDraftItem nis = itemRoot.GetComponent<MultiDraftItem>();
				nis.Set(md, null);
				table.AddItem(itemRoot, null);
				ShellMenu.SetForwardEventsTarget(itemRoot, table.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Returns whether later rows may still show help: false for an ineligible pick, false once
	/// help is placed here, otherwise the incoming flag. Help is placed only when nis.Set returns
	/// true and the flag allows it.
	/// </summary>
	private bool AddDraftPickItem(DraftPick dp, bool bMayDisplayDraftPickHelp)
	{
		if (dp.EligibleToDisplay)
		{
			bool displayDraftPickHelp = bMayDisplayDraftPickHelp;

			GameObject itemRoot = (GameObject)Instantiate(draftPickNewItemPrefab);
			if (itemRoot != null)
			{
				DraftPickNewItem nis = itemRoot.GetComponent<DraftPickNewItem>();
				bool tempOwned = nis.Set(dp);
				if(tempOwned && bMayDisplayDraftPickHelp)
				{
					// The first placement creates the indicator under the row; later ones reparent
					// the existing one at local z -1.
					if(helpItem == null)
					{
						helpItem = ShellManager.Instance.SetupHelpItem(nis.DraftPickLocation);
					}
					else
					{
						helpItem.transform.parent = nis.DraftPickLocation;
						helpItem.transform.localPosition = new Vector3 (0,0 ,-1);
					}
					helpItem.SetActive(true);
					ShellManager.Instance.TurnOnSwipeDownPopup();
					displayDraftPickHelp = false;
				}
				
				table.AddItem(itemRoot, null);
				ShellMenu.SetForwardEventsTarget(itemRoot, table.gameObject);
			}
			return displayDraftPickHelp;
		}
		return false;
	}
	
	private void AddPositionalDrafts()
	{
		DraftPicks dps = AppManager.Instance.StorageManager.Configuration.PositionBasedDraftPicks;
		int count = dps.Items.Length;
		// This header is added even when there are no positional picks; eligibility is checked per
		// item in AddPositionalDraftPickItem.
		AddHeader(Strings.GetString("DRAFT BY POSITION"));
		for(int i = 1; i <= count; i++)
		{
			DraftPick dp = dps.GetBySortIndex(i);
			if(dp != null)
			{
				AddPositionalDraftPickItem(dp);
			}
		}
	}
	
	private void AddPositionalDraftPickItem(DraftPick dp)
	{
		if (dp.EligibleToDisplay)
		{
			GameObject itemRoot = (GameObject)Instantiate(positionDraftItemPrefab);
			if (itemRoot != null)
			{
				PositionDraftItem nis = itemRoot.GetComponent<PositionDraftItem>();
				nis.Set(dp,null, null, null);
				table.AddItem(itemRoot, null);
				ShellMenu.SetForwardEventsTarget(itemRoot, table.gameObject);
			}
		}
	}
	
	private void AddTradeForDraftPickItem(DraftPick dp)
	{
		GameObject itemRoot = (GameObject)Instantiate(tradeNewItemPrefab);
		if (itemRoot != null)
		{
			TradeNewItem nis = itemRoot.GetComponent<TradeNewItem>();
			// The row gets the current inactive-player count and calls OnDraftPickTradeFor when
			// the trade is taken.
			nis.Set(dp, new System.Action<DraftPick>(OnDraftPickTradeFor), AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.Count);
			table.AddItem(itemRoot, null);
			ShellMenu.SetForwardEventsTarget(itemRoot, table.gameObject);
		}
	}
	
	private void AddPlayerPacksItem()
	{
		GameObject itemRoot = (GameObject)Instantiate(playerPacksItemPrefab);
		if (itemRoot != null)
		{
			table.AddItem(itemRoot, null);
			ShellMenu.SetForwardEventsTarget(itemRoot, table.gameObject);
			// Passing true includes inactive children, so buttons that are hidden at this moment
			// also send their messages to this menu, such as ThreePlayerSetsInfoPressed.
			UIButtonMessageWithParam[] btns = itemRoot.GetComponentsInChildren<UIButtonMessageWithParam>(true);
			for(int i =0; i < btns.Length; i++)
			{
				btns[i].target = gameObject;
			}
		}
	}
	
	private void OnDraftPickOpen(DraftPick dp, List<string> playerExclusionList = null)
	{
		// Opens the draft popup only if at least one player is available for the pick; otherwise
		// shows the no-players popup.
		bool playerIsAvailable = AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp, 1, false);
		if(playerIsAvailable)
		{
			parent.ShowDraftPickPopup(dp, true, playerExclusionList);
		}
		else
		{
			parent.ShowNoPlayersAvailablePopup();
		}
	}
	
	public void OnDraftPickTradeFor(DraftPick dp)
	{
		int count = AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.Count;
		int i;
		List<string> temppop = new List<string>();
		// Walks the inactive list from the end so that each RemoveAt(i) never shifts an entry
		// still to be visited; temppop collects the ids in reverse order.
		for(i = count - 1; i >= 0; i--)
		{
			temppop.Add(AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds[i]);
			AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds.RemoveAt(i);
		}
		// Stats are updated only after the list is emptied, then the pick is granted and opened
		// with the removed ids passed as the exclusion list.
		AppManager.Instance.StorageManager.UserData.UpdateStatsToRemoveOldPlayers();
		
		AppManager.Instance.StorageManager.AddDraftPickToOwned(dp, null);
		OnDraftPickOpen(dp, temppop);
	}
	
	public void OnDraftPickOpenComplete(bool success)
	{
		// Progress is hidden and menus are updated whether or not the purchase succeeded; the
		// acquired dialog is shown only on success.
		NetworkPopupsManager.Instance.HideNetworkProgress();
		ShellManager.Instance.UpdateMenusAfterPlayerBought();
		if(success)
		{
			ShellManager.Instance.ShowDialogPlayerAcquired(_playerToBuy.ID, (OnNotificationClose));
		}
	}

	public void OnNotificationClose(bool success)
	{	
	}
	
	private void AddHeader(string title)
	{
		GameObject itemRoot = (GameObject)Instantiate(draftPicksHeaderPrefab);
		if (itemRoot != null)
		{
			table.AddItem(itemRoot, null);
			DraftPicksHeader nis = itemRoot.GetComponent<DraftPicksHeader>();
			nis.Set(title);
			ShellMenu.SetForwardEventsTarget(itemRoot, table.gameObject);
		}
	}
	
	private void AddSaleTopBracket(string strText)
	{
		GameObject itemRoot = (GameObject)Instantiate(saleTopBracketPrefab);
		if (itemRoot != null)
		{
			table.AddItem(itemRoot, null);
			SaleTopItem sti = itemRoot.GetComponent<SaleTopItem>();
			sti.Set(strText);
			ShellMenu.SetForwardEventsTarget(itemRoot, table.gameObject);
		}
	}
	
	private void AddSaleBottomBracket(DateTime saleEndDateTime)
	{
		GameObject itemRoot = (GameObject)Instantiate(saleBottomBracketPrefab);
		if (itemRoot != null)
		{
			table.AddItem(itemRoot, null);
			SaleBottomItem sbi = itemRoot.GetComponent<SaleBottomItem>();
			sbi.Set(saleEndDateTime);
			ShellMenu.SetForwardEventsTarget(itemRoot, table.gameObject);
		}
	}
	
	private void AddFreeAgentItem(string playerId)
	{
		GameObject itemRoot = (GameObject)Instantiate(freeAgentNewItemPrefab);
		if (itemRoot != null)
		{
			PlayerItem pi = itemRoot.GetComponent<PlayerItem>();
			if(pi != null)
			{
				pi.Set(playerId);
				table.AddItem(itemRoot, null);
				ShellMenu.SetForwardEventsTarget(itemRoot, table.gameObject);
				ShellMenu.SetButtonMessageTarget(pi.SoftCurrencyButton, gameObject, playerId);
				ShellMenu.SetButtonMessageTarget(pi.HardCurrencyButton, gameObject, playerId);
			}
		}
	}
	
	/// <summary>
	/// The id comes from the row's button, set by AddFreeAgentItem; an id with no matching player
	/// is ignored.
	/// </summary>
	private void BuyFreeAgentSoftPressed(object id)
	{
		string playerId = (string)id;
		PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerId);
		if( pd != null)
		{
			BuyFreeAgent(pd, ECurrencyType.SOFT);
		}
	}
	
	private void BuyFreeAgentHardPressed(object id)
	{
		string playerId = (string)id;
		PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerId);
		if( pd != null)
		{
			BuyFreeAgent(pd, ECurrencyType.HARD);
		}
	}
	
	
	/// <summary>
	/// Buys a one-player pack charging only the chosen currency; the other price is passed as 0.
	/// PlaceFreeAgentOnRoster receives the result.
	/// </summary>
	private void BuyFreeAgent(PlayerData player, ECurrencyType type)
	{
		Debug.Log("Buying Free Agent");
		_playerToBuy = player;
		_playerToBuyCurrencyType = type;
		FreeAgentCost fac = AppManager.Instance.StoreManager.GetFreeAgentCost(player);
		List<PlayerData> playerList = new List<PlayerData>();
		playerList.Add(_playerToBuy);
		if(type == ECurrencyType.HARD)
		{
			AppManager.Instance.StorageManager.PurchasePlayerPack(playerList, null, null, 0, fac.HardCurrencyPrice, PlaceFreeAgentOnRoster);
		}
		else
		{
			AppManager.Instance.StorageManager.PurchasePlayerPack(playerList, null, null, fac.SoftCurrencyPrice, 0, PlaceFreeAgentOnRoster);
		}
	}

	private void AddFanRewardsItem(UserTieredSpendingEventData utsed)
	{
		GameObject itemRoot = parent.CreateFullFanRewardsItem();
		if (itemRoot != null)
		{
			table.AddItem(itemRoot, null);
			ShellMenu.SetForwardEventsTarget(itemRoot, table.gameObject);
			
			TieredSpenderItem tsi = itemRoot.GetComponent<TieredSpenderItem>();
			if(tsi != null)
			{
				tsi.Init(utsed);
			}
		}
	}

	public void PlaceFreeAgentOnRoster(bool bSuccess)
	{
		if (bSuccess)
		{
			bool bHardCurrency;
			// Reads the cost again and reports the spend in the currency recorded by BuyFreeAgent.
			FreeAgentCost fac = AppManager.Instance.StoreManager.GetFreeAgentCost(_playerToBuy);
			int currencyToApply;
			if(_playerToBuyCurrencyType == ECurrencyType.HARD)
			{
				bHardCurrency = true;
				currencyToApply = fac.HardCurrencyPrice;
			}
			else
			{
				bHardCurrency = false;
				currencyToApply = fac.SoftCurrencyPrice;
			}
			
			// With fac.Stars at 4 the label is "4 Stars".
			string starValue = string.Format("{0} Stars", fac.Stars);
			GameAnalytics.ReportCurrencySpentOnAnItem(bHardCurrency, currencyToApply, starValue, "Free Agent");
		}
		
		// The daily challenge is updated even when the purchase failed.
		ShellManager.Instance.UpdateMetaDailyChallengeByTarget(Requirement.TargetType.BuyFreeAgent);
		
		OnDraftPickOpenComplete(bSuccess);
	}

	public void ThreePlayerSetsInfoPressed()
	{
		parent.ShowThreePlayerPacksDialog();
	}
}
