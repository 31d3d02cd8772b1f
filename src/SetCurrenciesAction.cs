/*
 * Sets the user's hard and soft currency balances on Telbeto and, once the server accepts them,
 * mirrors the same values into local user data. The constructor captures both amounts, and Start
 * sends them as a two-entry currency list. SetCurrenciesCallback updates storage only on OK, logs
 * the response description on failure, then reports the outcome to the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using zenmetor.Telbeto;

public class SetCurrenciesAction : GameAction
{
    private Action<bool> _callback;
    /// <summary>
    /// These are absolute balances, not deltas: on success, hard 50 and soft 1200 become
    /// HardCurrency 50 and SoftCurrency 1200.
    /// </summary>
    private int _hard;
    private int _soft;

    public SetCurrenciesAction(int hard, int soft, Action<bool> callback)
    {
        this._callback = callback;
        this._hard = hard;
        this._soft = soft;
    }

    public override void Start()
    {
        base.Start();

		Debug.Log("Setting user currency...");

        if (Telbeto.Instance.loginType == LoginType.NONE)
        {
            Terminate();
            return;
        }

        List<Currency> currencyList = new List<Currency>();

        Currency hardCurrency = new Currency();
        hardCurrency.type = CurrencyType.CURRENCY_TYPE_HARD;
        hardCurrency.value = _hard;
        currencyList.Add(hardCurrency);

        Currency softCurrency = new Currency();
        softCurrency.type = CurrencyType.CURRENCY_TYPE_SOFT;
        softCurrency.value = _soft;
        currencyList.Add(softCurrency);

        Telbeto.Instance.SetCurrencies(currencyList, new SetCurrenciesMessage.OnResponse(this.SetCurrenciesCallback));

    }

    private void SetCurrenciesCallback(SetCurrenciesMessage message)
    {
        bool dataSet = false;
        if (message.response.status == OperationStatus.OPERATION_STATUS_OK)
        {
		    Debug.Log("Successfully set currencies.");

            dataSet = true;
			// Local values change only after the server's OK, so a failed request leaves them as
			// they were.
			AppManager.Instance.StorageManager.UserData.HardCurrency = _hard;
			AppManager.Instance.StorageManager.UserData.SoftCurrency = _soft;


            Finish();

        }
        else
        {
			Debug.Log("Error setting currencies: " + message.response.description);
            dataSet = false;
            Terminate();
        }

        if (_callback != null)
        {
            _callback(dataSet);
        }
    }
}
