/*
 * Changes how many of one consumable type the user owns, as a game action. Negative deltas pass
 * their magnitude to the owned collection's Use; positive deltas add that many copies of the
 * configured consumable. With no login, the action terminates and the callback is never called.
 */
using System;
using UnityEngine;
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;

public class ApplyConsumableDeltaAction : GameAction
{
	private System.Action<bool> _callback;
	private ConsumableType _type;
	private int _delta;

	public ApplyConsumableDeltaAction( ConsumableType type, int delta, System.Action<bool> callback )
	{
		_callback = callback;
		_type = type;
		_delta = delta;
	}
	
	public override void Start()
	{
		base.Start();
		Debug.Log ( "Applying consumable delta..." );
		if( Telbeto.Instance.loginType == LoginType.NONE )
		{
			Terminate();
			return;
		}
		
		ApplyConsumableDeltaCallback ();
	}

	private void ApplyConsumableDeltaCallback()
	{
		bool success = false;

		UserData userData = AppManager.Instance.StorageManager.UserData;

		if( userData != null )
		{
			Debug.Log ( "Applying delta to consumable type " + _type + " by an amount of: " + _delta );
			int absoluteDelta = _delta;
			if( absoluteDelta < 0 ) 
			{
				// For example, a delta of -3 becomes 3 before it is passed to Use.
				absoluteDelta = -1 * absoluteDelta;
				AppManager.Instance.StorageManager.UserData.ConsumablesOwned.Use (_type, absoluteDelta);
			}
			else
			{
				Consumable consumable = AppManager.Instance.StorageManager.Configuration.Consumables.FindByType( _type );
				// A delta of zero adds nothing but still counts as success.
				for( int i = 0; i < absoluteDelta; i++ )
				{
					userData.ConsumablesOwned.Items.Add( consumable );
				}
			}
			Debug.Log ( "Successfully applied consumable delta." );
			success = true;
			Finish();
		}
		else
		{
			Debug.Log ( "Error appying consumable delta because UserData is null!" );
			success = false;
			Terminate();
		}
		
		// The callback runs only after Finish or Terminate has already been called.
		if( _callback != null ) _callback( success );
	}
}
