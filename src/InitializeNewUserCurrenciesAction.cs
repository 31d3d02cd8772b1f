/*
 * Sends the configured default hard and soft currency amounts to the server for a user whose
 * TelbetoInitialized flag is still false, then copies them into local user data once the server
 * accepts them. The flag is set by the new-user attributes action, so this action does its work
 * only if it runs before that one succeeds. For an initialized user it reports true without any
 * server call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using zenmetor.Telbeto;

public class InitializeNewUserCurrenciesAction : GameAction
{
	private System.Action<bool> callback;
	
	public InitializeNewUserCurrenciesAction(System.Action<bool> callback) : base()
	{
		this.callback = callback;
	}
	
	public override void Start()
	{
		base.Start();
		
		if (Telbeto.Instance.loginType == LoginType.NONE)
    {
			if (callback != null)
      {
				callback(false);
			}
			
			Terminate();
			return;
		}
		
		if (AppManager.Instance.StorageManager.UserData.TelbetoInitialized == false)
    {
			Debug.Log ("Giving new user default currency...");
			
			// Set New user currencies
			List<Currency> currencies = new List<Currency>();
			Currency hard = new Currency();
			// The currency type is sent as the enum's int value.
			hard.type = (int) EZenmetorCurrencyType.HARD;
			hard.value = AppManager.Instance.StorageManager.Configuration.NewUserDefaults.DefaultHardCurrency;
			currencies.Add(hard);
			
			Currency soft = new Currency();
			soft.type = (int) EZenmetorCurrencyType.SOFT;
			soft.value = AppManager.Instance.StorageManager.Configuration.NewUserDefaults.DefaultSoftCurrency;
			currencies.Add(soft);
			
			Telbeto.Instance.SetCurrencies(currencies, new SetCurrenciesMessage.OnResponse(SetCurrenciesCallback), 20f);
		}
    else
    {
			if (callback != null)
      {
				callback(true);
			}
			
			Finish ();
		}
	}
	
	private void SetCurrenciesCallback(SetCurrenciesMessage message)
	{
		if (message.response.status == Status.SUCCESS)
    {
			Debug.Log ("Successfully set currencies for a new user.");
			
			// Local balances change only after a successful response, so a failed request leaves
			// them untouched.
			AppManager.Instance.StorageManager.UserData.HardCurrency = AppManager.Instance.StorageManager.Configuration.NewUserDefaults.DefaultHardCurrency;
    	AppManager.Instance.StorageManager.UserData.SoftCurrency = AppManager.Instance.StorageManager.Configuration.NewUserDefaults.DefaultSoftCurrency;
			
			if (callback != null)
      {
				callback(true);
			}
			
			Finish ();
		}
    else
    {
			Debug.Log ("Error setting currencies: " + message.response.description);
			
			if (callback != null)
      {
				callback(false);
			}
			
			Terminate();
		}
	}
}
