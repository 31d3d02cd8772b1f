/*
 * Fetches the user's currency balances from the Telbeto service and copies them into the stored
 * user data. On success, each returned currency is logged and then assigned by its type to
 * HardCurrency or SoftCurrency. On failure, the server's description is logged and the action
 * terminates. The callback, if set, receives whether the request succeeded.
 */
using UnityEngine;
using zenmetor.Telbeto;
using System;
using System.Collections.Generic;

public class GetCurrenciesAction : GameAction {

    private Action<bool> _callback;

    public GetCurrenciesAction(Action<bool> callback) {
        _callback = callback;
    }

    public override void Start() {
        base.Start();

        Debug.Log("Getting user currencies...");

        if(Telbeto.Instance.loginType == LoginType.NONE) {
            Terminate();
            return;
        }

        Telbeto.Instance.GetCurrencies(GetCurrenciesCallback);
    }

    private void GetCurrenciesCallback(GetCurrenciesMessage message) {
        bool status = false;

        if(message.response.status == Status.SUCCESS) {
            Debug.Log("Successfully got currencies.");
            status = true;

            List<Currency> currencies = message.response.currencies;

            foreach(Currency c in currencies) {
                Debug.Log("Currency: " + c.type + " " + c.value);
            }

            // Only replies with one or two entries are assigned; with zero, or with three or more,
            // the balances are logged but the stored values stay unchanged.
            if(currencies.Count == 2) {
                AssignCurrency(currencies[0]);
                AssignCurrency(currencies[1]);
            }
            else if(currencies.Count == 1) {
                AssignCurrency(currencies[0]);
            }

            Finish();
        }
        else {
            Debug.Log("Error setting currencies: " + message.response.description);
            status = false;
            Terminate();
        }
        
        if(_callback != null) {
            _callback(status);
        }
    }

    private void AssignCurrency(Currency c) {
        if(c.type == MTX_CurrencyType.HARD) {
            AppManager.Instance.StorageManager.UserData.HardCurrency = c.value;
        }
        else if(c.type == MTX_CurrencyType.SOFT) {
            AppManager.Instance.StorageManager.UserData.SoftCurrency = c.value;
        }
        else {
            Debug.Log("Unknown currency: " + c.type + " amount: " + c.value);
        }
    }
}
