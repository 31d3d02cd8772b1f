/*
 * Checks the player's server balances against the fixed sc and hc amounts. Start requires a login
 * and requests currencies. The callback logs them and checks the first one or two entries,
 * terminating at the first shortfall after CheckCurrency fires the matching not-enough callback. A
 * failed request, or a reply with zero or more than two entries, terminates without any callback;
 * otherwise the action finishes.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;
using UnityEngine;

public class CheckIfUserHasEnoughMoneyAction : GameAction
{
    public Action notEnoughSCCallback;
    public Action notEnoughHCCallback;
    private int sc;
    private int hc;

    public CheckIfUserHasEnoughMoneyAction(int sc, int hc, Action notEnoughSCCallback, Action notEnoughHCCallback)
    {
        this.notEnoughSCCallback = notEnoughSCCallback;
        this.notEnoughHCCallback = notEnoughHCCallback;
        this.sc = sc;
        this.hc = hc;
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
        bool fail = false;
        
        if (message.response.status == Status.SUCCESS)
        {
            Debug.Log("Successfully got currencies.");
            fail = true;
            foreach (Currency c in message.response.currencies)
            {
                Debug.Log("Currency: " + c.type + " " + c.value);
            }

            List<Currency> currencies = message.response.currencies;

            // With two entries, a short first entry terminates before the second is checked, so at
            // most one not-enough callback fires per run.
            if (currencies.Count == 2)
            {
                if (!CheckCurrency(currencies[0]))
                {
                    Terminate();
                    return;
                }
                if (!CheckCurrency(currencies[1]))
                {
                    Terminate();
                    return;
                }
            }
            else if (currencies.Count == 1)
            {
                if (!CheckCurrency(currencies[0]))
                {
                    Terminate();
                    return;
                }
            }
            else
            {
                Terminate();
                return;
            }

            Finish();
        }
        else
        {
            Debug.Log("Error getting currencies: " + message.response.description);
            fail = false;
            Terminate();
        }
    }

    bool CheckCurrency(Currency c)
    {
        // Type 0 is compared with hc and type 1 with sc. For example, a type 1 balance of 40 with
        // sc at 50 fires notEnoughSCCallback and returns false.
        if (c.type == 0)
        {
            if (c.value < hc)
            {
                if (notEnoughHCCallback != null)
                    notEnoughHCCallback();
                return false;
            }
        }
        else if (c.type == 1)
        {
            if (c.value < sc)
            {
                if (notEnoughSCCallback != null)
                    notEnoughSCCallback();
                return false;
            }
        }
        else
        {
            // Unrecognised types are only logged and count as sufficient.
            Debug.Log("Unknown currency: " + c.type + " amount: " + c.value);
        }
        return true;
    }
}
