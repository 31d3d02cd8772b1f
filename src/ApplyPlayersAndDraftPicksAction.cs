/*
 * Applies a batch of roster changes in one save. New players are registered as inactive and added
 * to the team, draft picks are added and others are popped by ID. Four UserData sections are then
 * serialized and sent together through SetAttributes. OnSaveData only finishes or terminates the
 * action and reports the status; it does not touch UserData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;

public class ApplyPlayersAndDraftPicksAction : GameAction
{
	private System.Action<bool> _callback;
	private List<PlayerData> playersToAdd;
	private List<DraftPick> draftPicksToAdd;
	private List<DraftPick> draftPicksToRemove;

	public ApplyPlayersAndDraftPicksAction( 
		List<PlayerData> playersToAdd, 
		List<DraftPick> draftPicksToAdd, 
		List<DraftPick> draftPicksToRemove, 
		System.Action<bool> callback 
		)
	{
		_callback = callback;
		this.playersToAdd = playersToAdd;
		this.draftPicksToAdd = draftPicksToAdd;
		this.draftPicksToRemove = draftPicksToRemove;
	}

	public override void Start()
	{
		base.Start();
		
		if( Telbeto.Instance.loginType == LoginType.NONE )
		{
			Terminate();
			return;
		}

		BaseStorageManager storageManager = AppManager.Instance.StorageManager;
		
		// Each of the three lists may be null, in which case that step is skipped.
		if( playersToAdd != null )
		{
			foreach( PlayerData playerData in playersToAdd )
			{
				storageManager.UserData.InactivePlayers.PlayerIds.Add( playerData.ID );
				
				ERosterPositionType newPositionType;
				// The roster position is returned through the out parameter but is not used here.
				storageManager.UserData.AddNewlyAcquiredPlayerToTeam( playerData.ID, out newPositionType );
			}
		}

		if( draftPicksToAdd != null )
		{
			foreach( DraftPick draftPick in draftPicksToAdd )
			{
				storageManager.UserData.DraftPicksOwned.Items.Add( draftPick );
			}
		}

		if( draftPicksToRemove != null )
		{
			foreach( DraftPick draftPick in draftPicksToRemove )
			{
				// Picks are removed by ID through Pop, after the additions above.
				storageManager.UserData.DraftPicksOwned.Pop( draftPick.ID );
			}
		}

		// All four attributes are built after every local change, so each carries the final state.
		List<PlayerAttribute> playerAttrsToChange = new List<PlayerAttribute>();
		playerAttrsToChange.Add ( TelbeToAttribute.RosterAttribute( storageManager.UserData ));
		playerAttrsToChange.Add ( TelbeToAttribute.InactivePlayersAttribute( storageManager.UserData ));
		playerAttrsToChange.Add (TelbeToAttribute.FranchiseRosterDataAttribute( storageManager.UserData ));
		playerAttrsToChange.Add ( TelbeToAttribute.DraftPicksOwnedAttribute( storageManager.UserData ));

		Telbeto.Instance.SetAttributes( Telbeto.Instance.playerInfo.playerId, playerAttrsToChange, OnSaveData, 0 );
	}

	private void OnSaveData( SetAttributesMessage message )
	{
		bool success = true;

		if ( message.response.status == ResponseStatus.OK )
		{
			Finish();
		}
		else
		{
			success = false;
			Terminate();
		}
		
		if( _callback != null ) _callback( success );
	}
}
