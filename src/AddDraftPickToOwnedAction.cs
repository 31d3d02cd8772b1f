/*
 * Grants copies of a draft pick by appending them to the shared UserData owned list, then saving
 * that entire list as a player attribute on the Telbeto server. Start makes the local change and
 * sends the request; OnSaveAttributes finishes or terminates the action, rolls back the additions
 * on failure and passes the result to the optional callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;

public class AddDraftPickToOwnedAction : GameAction
{
	private System.Action<bool> _callback;
	private DraftPick _dp;
	private int _quantity;
	
	public AddDraftPickToOwnedAction( DraftPick dp, System.Action<bool> callback )
	{

		_callback = callback;
		_dp = dp;
		_quantity = 1;
	}

	public AddDraftPickToOwnedAction( DraftPick dp, int quantity, System.Action<bool> callback )
	{
		
		_callback = callback;
		_dp = dp;
		_quantity = quantity;
	}

	public override void Start()
	{
		base.Start();

		if( Telbeto.Instance.loginType == LoginType.NONE )
		{
			// Without a login nothing is added or sent, and the callback is not called.
			Terminate();
			return;
		}

		List<PlayerAttribute> playerAttrsToChange = new List<PlayerAttribute>();
		for( int i = 0; i < _quantity; i++ )
		{
			AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Items.Add( _dp );
		}
		// The attribute is built after the loop, so it serializes the full list including the new
		// entries.
		playerAttrsToChange.Add ( TelbeToAttribute.DraftPicksOwnedAttribute( AppManager.Instance.StorageManager.UserData ));


		Telbeto.Instance.SetAttributes( Telbeto.Instance.playerInfo.playerId, playerAttrsToChange, OnSaveAttributes, 0 );
	}

	private void OnSaveAttributes( SetAttributesMessage message )
	{
		bool success = true;
		if ( message.response.status == ResponseStatus.OK )
		{
			Finish();
		}
		else
		{
			for( int i = 0; i < _quantity; i++ )
			{
				// Remove deletes one matching entry per call, so a quantity of 3 makes three calls
				// and takes out the three copies added in Start.
				AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Items.Remove( _dp );
			}
			success = false;

			Terminate();
		}

		if( _callback != null ) _callback( success );
	}
}
