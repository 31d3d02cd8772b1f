/*
 * Asks the custom game server to change one of the user's currency balances by a signed delta,
 * then copies the balance the server returns into the local UserData. The request is a
 * JSON-encoded CurrencyRequest sent to TelbetoStorageManager.CGS_ID. The reply handler parses the
 * payload as a CurrencyResponse and then finishes or terminates the action.
 */
using System;
using UnityEngine;
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;

public class ApplyCurrencyDeltaAction : GameAction
{
	private System.Action<bool> _callback;
	private ECurrencyType _type;
	private int _delta;

	public ApplyCurrencyDeltaAction( ECurrencyType type, int delta, System.Action<bool> callback )
	{
		_callback = callback;
		_type = type;
		_delta = delta;
	}
	
	public override void Start()
	{
		base.Start();
		Debug.Log ( "Applying currency delta..." );
		// Without a login no request is made and the callback is not called.
		if( Telbeto.Instance.loginType == LoginType.NONE )
		{
			Terminate();
			return;
		}

		CurrencyRequest currencyRequest = new CurrencyRequest();
		// The enum is sent as its integer value.
		currencyRequest.CurrencyType = (int)_type;
		currencyRequest.Delta = _delta;

		Telbeto.Instance.CustomGameServerMessage( JSON.Encode( currencyRequest ), TelbetoStorageManager.CGS_ID, ( CustomGameServerMessageMessage message ) =>
		{
			if( message.response.status == ResponseStatus.OK )
			{
				CurrencyResponse currencyResponse = BaseResponse<CurrencyResponse>.FromJSON( message.response.payload.ToString() );
				Debug.Log ( "Updating currency for the user: type - " + _type + ", delta - " + _delta + ".  New currency amount is " + currencyResponse.Amount );
				if( _type == ECurrencyType.HARD )
				{
					// The server's amount replaces the local balance instead of the delta being
					// added locally. For example, a local soft balance of 100, a delta of -30 and
					// a server reply of 70 set SoftCurrency to 70.
					AppManager.Instance.StorageManager.UserData.HardCurrency = currencyResponse.Amount;
				}
				else if( _type == ECurrencyType.SOFT )
				{
					AppManager.Instance.StorageManager.UserData.SoftCurrency = currencyResponse.Amount;
				}
				// Here the callback runs before Finish; on error it likewise runs before
				// Terminate.
				if( _callback != null ) _callback( true );
				Finish();
			}
			else
			{
				Debug.Log ( "Error updating currency: " + message.response.errorType + " " + message.response.description );
				if( _callback != null ) _callback( false );
				Terminate();
			}
		}, 0 );
	}

    private void ApplyCurrencyDeltaCallback(zenmetor.Telbeto.ApplyCurrencyDeltaMessage message)
    {
        bool success = false;
        if (message.response.status == ResponseStatus.OK)
        {
            Debug.Log("Applying delta to currency type " + _type + " amount " + _delta);
            if (_type == ECurrencyType.HARD)
            {
                AppManager.Instance.StorageManager.UserData.HardCurrency += _delta;
            }
            else if (_type == ECurrencyType.SOFT)
            {
                AppManager.Instance.StorageManager.UserData.SoftCurrency += _delta;
            }
            Debug.Log("Successfully applied currency delta.");
            success = true;
            Finish();
        }
        else
        {
            Debug.Log("Error appying currency delta: " + message.response.description);
            Debug.Log("error " + message.response.errorType);
            success = false;
            Terminate();
        }

        if (_callback != null) _callback(success);
    }
}
