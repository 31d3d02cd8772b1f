/*
 * Builds the franchise store list: a header and coin count, the user's owned players, a slot row
 * while slots remain, then a header and the players available to buy. OnEnter updates the coin and
 * slot counters, then checks whether the user holds enough Franchise Player Coins for the first
 * configured player. When that result differs from the one the list was last built with, it
 * rebuilds the list. A single help indicator is reused across rebuilds and is hidden at the start
 * of each Refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenmetor.Localization;

public class StoreFranchiseMenu : ShellMenu
{
	public UIVTable table;
	public GameObject draftPicksHeaderPrefab;
	public GameObject freeAgentItemPrefab;
	public GameObject storePlayerPrefab;
	public GameObject ownedPlayerPrefab;
	public GameObject coinsCountPrefab;
	public GameObject slotsPrefab;

	public GameObject helpItem;
	
	private FranchiseCoinsItem coinsItem;
	private FranchiseSlotsInfo slotsItem;
	
	/// <summary>
	/// Coin affordability recorded at the last OnEnter, compared against the current value to
	/// decide whether to rebuild.
	/// </summary>
	private bool menuShowingFranchisePlayerCoinsCurrently = false;
	/// <summary>
	/// Set once Init has run, or after the first OnEnter; until then OnEnter does not rebuild on a
	/// mismatch.
	/// </summary>
	private bool checkIfMenusUsingWrongCurrency = false;
	
	public override void Init()
	{
		base.Init();
		table.Init();
		Refresh();
		checkIfMenusUsingWrongCurrency = true;
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		if(coinsItem != null)
		{
			coinsItem.UpdateCount();
		}
		
		if(slotsItem != null)
		{
			slotsItem.UpdateCount();
		}
		
		if(AppManager.Instance.StorageManager.UserData.MiscUserData.HasGottenFranchisePlayer)
		{
			RefreshHelpItem();
		}

		bool menuShouldBeShowingFranchisePlayerCoinsCurrently = false;
		if(AppManager.Instance.StorageManager.Configuration.FranchisePlayers.Items.Length > 0)
		{
			// Looks up the first configured franchise player by its own id in order to read its
			// coin price.
			FranchisePlayer fp = AppManager.Instance.StorageManager.Configuration.FranchisePlayers.GetByID(AppManager.Instance.StorageManager.Configuration.FranchisePlayers.Items[0].ID);
			int cost = fp.PriceCoins;
			ConsumablesOwned consum = AppManager.Instance.StorageManager.UserData.ConsumablesOwned;
			// The player is affordable when owned coins meet or exceed the price; with a price of
			// 10, owning 10 is enough.
			if(consum.HowManyOwned("Franchise Player Coin") >= cost)
			{
				menuShouldBeShowingFranchisePlayerCoinsCurrently = true;
			}
		}
			
		// For example, if the list was built while unaffordable and the user now owns 12 coins
		// against a price of 10, the list is rebuilt.
		if(checkIfMenusUsingWrongCurrency && menuShouldBeShowingFranchisePlayerCoinsCurrently != menuShowingFranchisePlayerCoinsCurrently)
		{
			Refresh();
		}
		menuShowingFranchisePlayerCoinsCurrently = menuShouldBeShowingFranchisePlayerCoinsCurrently;
		checkIfMenusUsingWrongCurrency = true;
	}
	
	public override void OnExit()
	{
		base.OnExit();
	}
	
	public override void Refresh()
	{
		table.Clear();
		table.SetScrollY(0);
		
		RefreshHelpItem();
		
		AddHeader(Strings.GetString("Franchise Players"));
		AddCoinsItem();

		FranchiseRosterData uData = AppManager.Instance.StorageManager.UserData.FranchiseRosterData;
		FranchisePlayers fp = AppManager.Instance.StorageManager.Configuration.FranchisePlayers;
		for(int i =0; i < uData.Players.Count; i++)
		{
			AddOwnedPlayer(uData.Players[i]);
		}

		// The slot row appears while the owned count is below the number of slot costs; with 2
		// owned and 3 costs it is shown.
		if(uData.Players.Count < fp.HardCurrencyCost.Length)
		{
			AddSlotsItem();
		}
		
		AddHeader(Strings.GetString("Available Players"));
		
		List<FranchisePlayer> availableFPs = fp.GetFranchisePlayersToShowInStoreForThisUser();
		for(int i =0; i < availableFPs.Count; i++)
		{
			// Only the first available player may carry the help indicator.
			AddStorePlayer(availableFPs[i], (i == 0));
		}
	}

	private void RefreshHelpItem()
	{
		if(helpItem != null)
		{
			helpItem.SetActive(false);
		}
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
	
	private void AddOwnedPlayer(FranchiseRosterPlayer player)
	{
		GameObject itemRoot = (GameObject)Instantiate(ownedPlayerPrefab);
		if (itemRoot != null)
		{
			FranchisePlayerItem nis = itemRoot.GetComponent<FranchisePlayerItem>();
			if(nis != null)
			{
				nis.Set(player);
				table.AddItem(itemRoot, null);
				ShellMenu.SetForwardEventsTarget(itemRoot, table.gameObject);
			}
		}
	}
	
	private void AddStorePlayer(FranchisePlayer player, bool bMayDisplayHelpIndicator)
	{
		GameObject itemRoot = (GameObject)Instantiate(storePlayerPrefab);
		if (itemRoot != null)
		{
			FranchisePlayerItem nis = itemRoot.GetComponent<FranchisePlayerItem>();
			if(nis != null)
			{
				nis.Set(player);
				table.AddItem(itemRoot, null);
				ShellMenu.SetForwardEventsTarget(itemRoot, table.gameObject);
			}
			
			bool needFranchisePlayerHelp = AppManager.Instance.StorageManager.UserData.DoesUserNeedFranchisePlayerHelp();

			// The indicator is created under the row's HelpItemLocation on first use; afterwards
			// the existing one is reparented to that location at zero offset.
			if(needFranchisePlayerHelp && bMayDisplayHelpIndicator)
			{
				if(helpItem == null)
				{
					helpItem = ShellManager.Instance.SetupHelpItem(nis.HelpItemLocation);
				}
				else
				{
					helpItem.transform.parent = nis.HelpItemLocation;
					helpItem.transform.localPosition = Vector3.zero;
				}
				helpItem.SetActive(true);
			}
		}
	}
	
	private void AddCoinsItem()
	{
		GameObject itemRoot = (GameObject)Instantiate(coinsCountPrefab);
		if (itemRoot != null)
		{
			table.AddItem(itemRoot, null);
			ShellMenu.SetForwardEventsTarget(itemRoot, table.gameObject);
			
			// The reference is kept so that OnEnter can update the count without rebuilding the
			// list.
			coinsItem = itemRoot.GetComponent<FranchiseCoinsItem>();
			if(coinsItem != null)
			{
				coinsItem.UpdateCount();
			}
		}	
	}
	
	private void AddSlotsItem()
	{
		GameObject itemRoot = (GameObject)Instantiate(slotsPrefab);
		if (itemRoot != null)
		{
			table.AddItem(itemRoot, null);
			ShellMenu.SetForwardEventsTarget(itemRoot, table.gameObject);
			
			slotsItem = itemRoot.GetComponent<FranchiseSlotsInfo>();
			if(slotsItem != null)
			{
				slotsItem.UpdateCount();
			}
		}
	}
}
