/*
 * Grants the Facebook reward. One draft pick is appended to the owned list and the user's stat
 * data is flagged as having received the reward. Both serialized sections then go to the server in
 * a single SetAttributes call, and OnSaveFBReward ends the action and reports the status.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;

public class ApplyFacebookRewardAction : GameAction
{
	private System.Action<bool> _callback;
	private DraftPick _dp;

	
	public ApplyFacebookRewardAction( DraftPick dp, System.Action<bool> callback )
	{
		
		_callback = callback;
		_dp = dp;
	}

	public override void Start()
	{
		base.Start();
		
		if( Telbeto.Instance.loginType == LoginType.NONE )
		{
			Terminate();
			return;
		}
		
		List<PlayerAttribute> playerAttrsToChange = new List<PlayerAttribute>();

		AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Items.Add( _dp );

		playerAttrsToChange.Add ( TelbeToAttribute.DraftPicksOwnedAttribute( AppManager.Instance.StorageManager.UserData ));

		// Both changes are made to UserData before the request is sent, so both attributes carry
		// them.
		AppManager.Instance.StorageManager.UserData.UserStatData.HasReceivedFacebookReward = true;
		playerAttrsToChange.Add ( TelbeToAttribute.UserStatDataAttribute( AppManager.Instance.StorageManager.UserData ));
		
		Telbeto.Instance.SetAttributes( Telbeto.Instance.playerInfo.playerId, playerAttrsToChange, OnSaveFBReward, 0 );
	}

	private void OnSaveFBReward( SetAttributesMessage message )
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

		// The callback receives false for any non-OK status.
		if( _callback != null )
		{
			_callback( success );
		}
	}
}
