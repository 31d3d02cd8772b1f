/*
 * Builds the batters roster screen. It adds a franchise section with a coins row, one row per
 * owned franchise player and, while slots remain, a slots row; then the nine lineup positions,
 * three substitutes and the inactive batters. It extends TeamMenu, whose Init runs Refresh before
 * this class sets State. It keeps references to the coins and slots rows so OnEnter can update
 * their counts without rebuilding the table.
 */
using System;
using UnityEngine;

public class TeamBattersMenu : TeamMenu
{
	public GameObject ownedPlayerPrefab;
	public GameObject coinsCountPrefab;
	public GameObject slotsPrefab;
	private FranchiseCoinsItem coinsItem;
	private FranchiseSlotsInfo slotsItem;

	public override void Init ()
	{
		base.Init ();

		// Set after base.Init has already run Refresh. The value 1 marks the batters menu, and it
		// is recorded on ShellManager as the current team menu.
		State = 1;
		ShellManager.Instance.currentTeamMenu = State;
	}

	public override void OnEnter ()
	{
		base.OnEnter ();

		// Refresh is not called on enter, so re-entering only updates the counters on the rows
		// already built. The references are null until Refresh has added those rows, or if a
		// prefab lacks the component.
		if (coinsItem != null)
		{
			coinsItem.UpdateCount();
		}
		if (slotsItem != null)
		{
			slotsItem.UpdateCount();
		}
	}

	public override void Refresh ()
	{
		RosterData rosterData = AppManager.Instance.StorageManager.UserData.RosterData;
		// Every call rebuilds the whole table from stored data and scrolls it back to the top.
		selectedPlayerID = null;
		table.Clear();
		table.SetScrollY(0f);
		AddRosterTitle("Franchise Players");
		AddCoinsItem();
		FranchiseRosterData franchiseRosterData = AppManager.Instance.StorageManager.UserData.FranchiseRosterData;
		FranchisePlayers franchisePlayers = AppManager.Instance.StorageManager.Configuration.FranchisePlayers;
		for (int i = 0; i < franchiseRosterData.Players.Count; i++)
		{
			AddOwnedPlayer(franchiseRosterData.Players[i]);
		}
		// A slots row is added only while owned players are fewer than the HardCurrencyCost
		// entries. For example, 3 owned with 5 costs shows it, while 5 owned hides it.
		if (franchiseRosterData.Players.Count < franchisePlayers.HardCurrencyCost.Length)
		{
			AddSlotsItem();
		}

		AddRosterTitle("LINEUP");
		// Add the roster
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.Catcher));
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.FirstBase));
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.SecondBase));
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.ThirdBase));
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.Shortstop));
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.LeftField));
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.CenterField));
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.RightField));
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.DesignatedHitter));
		AddRosterTitle("SUBSTITUTES");
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.Sub1));
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.Sub2));
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.Sub3));
		// Add the inactive list
		AddRosterTitle("INACTIVE");
		// Inactive ids that are not found in PlayerDataList are skipped. Non-batters are left for
		// TeamPitchersMenu.
		foreach (string inactiveplayerid in AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds)
		{
			PlayerData player = AppManager.Instance.StorageManager.PlayerDataList.getByID(inactiveplayerid);
			if (player != null)
			{
				if (player.IsBatter())
				{
					// Add inactive player
					AddNewRosterItem(inactiveplayerid);
				}
			}
		}
	}

	private void AddOwnedPlayer(FranchiseRosterPlayer player)
	{
		GameObject instance = (GameObject)Instantiate(ownedPlayerPrefab);
		if (instance != null)
		{
			FranchisePlayerItem playerItem = instance.GetComponent<FranchisePlayerItem>();
			if (playerItem != null)
			{
				playerItem.Set(player);
				// Franchise rows are added with a null id, unlike roster rows, which are keyed by
				// player id.
				table.AddItem(instance, null);
				ShellMenu.SetForwardEventsTarget(instance, table.gameObject);
			}
		}
	}

	private void AddCoinsItem()
	{
		GameObject instance = (GameObject)Instantiate(coinsCountPrefab);
		if (instance != null)
		{
			table.AddItem(instance, null);
			ShellMenu.SetForwardEventsTarget(instance, table.gameObject);
			// The component is kept for OnEnter, and UpdateCount runs once now so the row shows a
			// value when it is created.
			coinsItem = instance.GetComponent<FranchiseCoinsItem>();
			if (coinsItem != null)
			{
				coinsItem.UpdateCount();
			}
		}
	}

	private void AddSlotsItem()
	{
		GameObject instance = (GameObject)Instantiate(slotsPrefab);
		if (instance != null)
		{
			table.AddItem(instance, null);
			ShellMenu.SetForwardEventsTarget(instance, table.gameObject);
			slotsItem = instance.GetComponent<FranchiseSlotsInfo>();
			if (slotsItem != null)
			{
				slotsItem.UpdateCount();
			}
		}
	}
}
