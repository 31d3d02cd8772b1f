/*
 * Checks whether the player's server-side balances cover a set of currency prices. Start requires
 * a login and requests currencies from Telbeto. The callback compares each returned currency with
 * the price total for its type and collects every type that falls short. A failed request or an
 * empty list terminates. A shortfall passes the short types as ints to NotEnoughCurrencyCallback
 * with TransactionType.CURRENCY and terminates; otherwise the action finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zenmetor.Telbeto;
using UnityEngine;

public class CheckIfUserHasEnoughCurrencyAction : GameAction
{
	private PriceObjectCurrency[] _prices;
    public Action<System.Action<bool>, bool, int[], TransactionType> NotEnoughCurrencyCallback;
    Action<bool> _generalFailCallback;
    bool _suppressNotEnoughDialog;

    public CheckIfUserHasEnoughCurrencyAction(PriceObjectCurrency[] prices, Action<System.Action<bool>, bool, int[], TransactionType> notEnoughCurrencyCallback, Action<bool> generalFailCallback, bool suppressNotEnoughDialog)
    {
        _prices = prices;
        NotEnoughCurrencyCallback = notEnoughCurrencyCallback;
        _generalFailCallback = generalFailCallback;
        _suppressNotEnoughDialog = suppressNotEnoughDialog;
    }
    
    public override void Start()
    {
        base.Start();
        Debug.Log("Getting user currencies...");
        if (Telbeto.Instance.loginType == LoginType.NONE)
        {
            // Fail the change because we are not logged in
            Terminate();
            return;
        }
        Telbeto.Instance.GetCurrencies(GetCurrenciesCallback);
    }
    void GetCurrenciesCallback(GetCurrenciesMessage message)
    {
        if (message.response.status == Status.SUCCESS)
        {
            Debug.Log("Successfully got currencies.");
            List<Currency> currencies = message.response.currencies;
            Currency c = null;
            ECurrencyType type = ECurrencyType.HARD;
            bool fail = false;
            List<ECurrencyType> failedCurrencies = new List<ECurrencyType>();
            // An empty currency list terminates without calling NotEnoughCurrencyCallback.
            if (currencies.Count > 0)
            {
                // Only types present in the server reply are checked, so a price in a type missing
                // from the reply is never compared.
                for (int i = 0; i < currencies.Count; i++)
                {
                    c = currencies[i];
                    type = (ECurrencyType)c.type;
                    Debug.Log("Currency: " + type.ToString() + " " + c.value);
                    // The loop keeps going after a failure, so every short type is reported
                    // together.
                    if (!CheckCurrency(c, ref failedCurrencies))
                    {
                        fail = true;
                    }
                }
            }
            else
            {
                Terminate();
                return;    
            }
            if (fail)
            {
                if (NotEnoughCurrencyCallback != null)
                {
                    NotEnoughCurrencyCallback(_generalFailCallback, _suppressNotEnoughDialog, failedCurrencies.Cast<int>().ToArray<int>(), TransactionType.CURRENCY);
                }
                Terminate();
                return;
            }
            Finish();
        }
        else
        {
            Debug.Log("Error getting currencies: " + message.response.description);
            Terminate();
        }
    }
    bool CheckCurrency(Currency c, ref List<ECurrencyType> failedCurrencies)
    {
        bool success = true;
        // The server's numeric type is cast straight to ECurrencyType, so the two numberings have
        // to line up.
        ECurrencyType type = (ECurrencyType)c.type;
        int priceAmount = PriceObjectCurrency.GetTotalCost(this._prices, type);
        // A balance equal to the price passes; for example 100 against a cost of 100 succeeds,
        // while 99 fails.
        if (c.value < priceAmount)
        {
            failedCurrencies.Add(type);
            success = false;
        }
        return success;
    }
}
