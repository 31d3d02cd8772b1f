/*
 * Grants mystery boxes the same way draft picks are granted. Start appends the box to
 * UserData.MysteryBoxesOwned the requested number of times and sends the whole serialized list
 * through SetAttributes. OnSaveAttributes then reports success, or removes the same number of
 * entries and reports failure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;

public class AddMysteryBoxToOwnedAction : GameAction
{
	private System.Action<bool> _callback;
	private MysteryBox _mb;
	private int _quantity;
	
	public AddMysteryBoxToOwnedAction( MysteryBox mb, System.Action<bool> callback )
	{
		
		_callback = callback;
		_mb = mb;
		_quantity = 1;
	}

	public AddMysteryBoxToOwnedAction( MysteryBox mb, int quantity, System.Action<bool> callback )
	{
		
		_callback = callback;
		_mb = mb;
		_quantity = quantity;
	}

	public override void Start()
	{
		base.Start();
		
		// A logged-out user gets no local change and no server call; the action just terminates.
		if( Telbeto.Instance.loginType == LoginType.NONE )
		{
			Terminate();
			return;
		}
		
		List<PlayerAttribute> playerAttrsToChange = new List<PlayerAttribute>();
		for( int i = 0; i < _quantity; i++ )
		{
			AppManager.Instance.StorageManager.UserData.MysteryBoxesOwned.Items.Add( _mb );
		}
		// Serialization happens here, after the additions, so the saved value already contains
		// them; a quantity of zero or less still sends the unchanged list.
		playerAttrsToChange.Add ( TelbeToAttribute.MysteryBoxesOwnedAttribute( AppManager.Instance.StorageManager.UserData ));
		
		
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
				AppManager.Instance.StorageManager.UserData.MysteryBoxesOwned.Items.Remove( _mb );
			}
			success = false;
			Terminate();
		}
		
		// The callback runs after Finish or Terminate, and only if one was supplied.
		if( _callback != null ) _callback( success );
	}
}
