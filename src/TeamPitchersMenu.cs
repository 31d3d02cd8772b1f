/*
 * Builds the pitchers roster screen: five starters, five relievers and any inactive non-batters.
 * The whole table is rebuilt on each Refresh, and entering is left to the base class.
 */
using UnityEngine;

public class TeamPitchersMenu : TeamMenu
{
	public override void Init ()
	{
		base.Init ();
		
		// Set after base.Init, which has already run Refresh. The value 2 marks the pitchers menu,
		// as 1 marks the batters menu.
		State = 2;
		ShellManager.Instance.currentTeamMenu = State;
	}

	public override void OnEnter ()
	{
		base.OnEnter ();
	}

	public override void Refresh ()
	{
		RosterData rosterData = AppManager.Instance.StorageManager.UserData.RosterData;
		selectedPlayerID = null;
		table.Clear();
		table.SetScrollY(0f);
		AddRosterTitle("STARTERS");
		// Add the roster
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.SP1));
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.SP2));
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.SP3));
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.SP4));
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.SP5));
		AddRosterTitle("RELIEVERS");
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.LongRelief));
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.RP1));
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.RP2));
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.SetupMan));
		AddNewRosterItem(rosterData.GetID(ERosterPositionType.Closer));
		// Add the inactive list
		AddRosterTitle("INACTIVE");
		foreach (string inactiveplayerid in AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds)
		{
			PlayerData player = AppManager.Instance.StorageManager.PlayerDataList.getByID(inactiveplayerid);
			if (player != null)
			{
				// Every inactive player who is not a batter is listed here. Ids not found in
				// PlayerDataList are skipped.
				if (!player.IsBatter())
				{
					// Add inactive player
					AddNewRosterItem(inactiveplayerid);
				}
			}
		}
	}
}
