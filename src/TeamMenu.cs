/*
 * Base for the roster screens. It owns a vertical table of title rows and player rows, and
 * subclasses fill it in Refresh, which Init calls once after initializing the table. Player rows
 * are wired to Swap, Info and Refresh. Swap hands the player to ShellManager, and when a
 * replacement comes back, SwapPlayers exchanges the two rows' contents and plays a transition
 * using temporary copies that destroy themselves when their animation ends.
 */
using System;

using UnityEngine;

public class TeamMenu : ShellMenu
{
	public UIVTable table;
	
	public GameObject rosterItemPrefab;
	public GameObject rosterTitlePrefab;

	protected string selectedPlayerID;
	protected int selectedCol;
	protected int selectedSel;

	public override void Init()
	{
		base.Init();
		table.Init();
		Refresh();
	}

	public override void OnEnter ()
	{
		base.OnEnter ();
	}

	public override void OnExit ()
	{
		base.OnExit ();
	}
	
	protected void AddNewRosterItem(string playerId)
	{
		GameObject instance = (GameObject)Instantiate(rosterItemPrefab);
		if (instance != null)
		{
			// Rows are keyed by player id, which SwapPlayers uses to find and re-key them.
			table.AddItem(instance, playerId);
			TeamRosterItem rosterItem = instance.GetComponent<TeamRosterItem>();
			rosterItem.Set(playerId, Swap, Info, Refresh);
			ShellMenu.SetForwardEventsTarget(instance, table.gameObject);
		}
	}

	protected void AddRosterTitle(string title)
	{
		GameObject instance = (GameObject)Instantiate(rosterTitlePrefab);
		if (instance != null)
		{
			// Title rows are keyed with the empty string rather than a player id.
			table.AddItem(instance, String.Empty);
			TeamRosterSectionTitleItem titleItem = instance.GetComponent<TeamRosterSectionTitleItem>();
			titleItem.Set(title);
			ShellMenu.SetForwardEventsTarget(instance, table.gameObject);
		}
	}

	protected void Swap(string playerID)
	{
		AppManager.Instance.GameSoundManager.PlayUIClick();
		Debug.Log("Swapping player: " + playerID);
		ShellManager.Instance.TeamSwapPressed(playerID, SwapPlayers);
		ShellManager.Instance.currentTeamMenu = State;
	}
	
	protected void SwapPlayers(string originalPlayerID, string newPlayerID)
	{
		// The original row is kept in view even when the same player is chosen, which then ends
		// the swap with no change.
		table.EnsureItemInBounds(originalPlayerID);
		if (originalPlayerID.Equals(newPlayerID))
		{
			return;
		}

		AppManager.Instance.GameSoundManager.PlayPitchThrown(Vector3.zero);

		// Each row is reloaded with the other player's id, and its animation controller is reset
		// and brought in. A row that is not in this table is skipped.
		GameObject originalObj = table.GetItemInstance(originalPlayerID);
		if (originalObj != null)
		{
			TeamRosterItem originalItem = originalObj.GetComponent<TeamRosterItem>();
			originalItem.Set(newPlayerID, Swap, Info, Refresh);
			originalItem.SwapInAnimationController.DismissImmediate();
			originalItem.SwapInAnimationController.BringIn();
		}
		GameObject newObj = table.GetItemInstance(newPlayerID);
		if (newObj != null)
		{
			TeamRosterItem newItem = newObj.GetComponent<TeamRosterItem>();
			newItem.Set(originalPlayerID, Swap, Info, Refresh);
			newItem.SwapOutAnimationController.DismissImmediate();
			newItem.SwapOutAnimationController.BringIn();
		}
		
		// Keys are exchanged after the contents, so lookups by id keep matching the player each
		// row now shows.
		table.SwapItemId(originalPlayerID, newPlayerID);
		
		// A temporary row showing the outgoing player is placed over the original row and
		// dismissed. OnSwapAnimDone destroys it when the dismiss completes. It has no callbacks,
		// so its info button is hidden.
		GameObject tempObj = (GameObject)Instantiate(rosterItemPrefab);
		if (tempObj != null)
		{
			tempObj.transform.position = originalObj.transform.position;
			TeamRosterItem originalItem = tempObj.GetComponent<TeamRosterItem>();
			originalItem.Set(originalPlayerID, null, null, null);
			originalItem.SwapInAnimationController.BringInImmediate();
			originalItem.SwapInAnimationController.OnDismissComplete += OnSwapAnimDone;
			originalItem.SwapInAnimationController.Dismiss();
		}
		
		// The second copy is made only when the new player's row exists in this table.
		GameObject tempObj2 = newObj != null ? (GameObject)Instantiate(rosterItemPrefab) : null;
		if (tempObj2 != null)
		{
			tempObj2.transform.position = newObj.transform.position;
			TeamRosterItem newItem = tempObj2.GetComponent<TeamRosterItem>();
			newItem.Set(newPlayerID, null, null, null);
			newItem.SwapOutAnimationController.BringInImmediate();
			newItem.SwapOutAnimationController.OnDismissComplete += OnSwapAnimDone;
			newItem.SwapOutAnimationController.Dismiss();
		}
	}

	/// <summary>
	/// Receives the controller whose dismiss finished and destroys the whole temporary row it
	/// belongs to.
	/// </summary>
	protected void OnSwapAnimDone(ControlStateController control)
	{
		Destroy(control.gameObject);
	}
	
	protected void Info(string playerID)
	{
		Debug.Log("Info pressed: " + playerID);
		PlayerData player = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerID);
		// The dialog is given SwapPlayers, so a swap chosen there updates this table the same way.
		ShellManager.Instance.ShowPlayerInfoDialog(player, SwapPlayers);
	}

	protected void Cancel()
	{
		Refresh();
	}
}
