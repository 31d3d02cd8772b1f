/*
 * Checks whether the player owns enough of every consumable type to cover a set of prices, reading
 * locally stored user data rather than calling a server. Start requires a login, then walks every
 * value of ConsumableType. For each type it compares the owned count with the price total and
 * collects each type that falls short. Any shortfall hands the short types, as ints, to
 * NotEnoughConsumableCallback and terminates; otherwise the action finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zenmetor.Telbeto;
using UnityEngine;

public class CheckIfUserHasEnoughConsumableAction : GameAction
{
	private PriceObjectConsumable[] _prices;
    /// <summary>
    /// Invoked on a shortfall with the general fail callback, the suppress flag, the short types
    /// cast to ints and TransactionType.CONSUMABLE; when null, the action just terminates.
    /// </summary>
    public Action<System.Action<bool>, bool, int[], TransactionType> NotEnoughConsumableCallback;
    Action<bool> _generalFailCallback;
    bool _suppressNotEnoughDialog;

    public CheckIfUserHasEnoughConsumableAction(PriceObjectConsumable[] prices, Action<System.Action<bool>, bool, int[], TransactionType> notEnoughConsumableCallback, Action<bool> generalFailCallback, bool suppressNotEnoughDialog)
    {
        _prices = prices;
        NotEnoughConsumableCallback = notEnoughConsumableCallback;
        _generalFailCallback = generalFailCallback;
        _suppressNotEnoughDialog = suppressNotEnoughDialog;
    }
    
    public override void Start()
    {
        base.Start();
        Debug.Log("Getting user consumables...");
        if (Telbeto.Instance.loginType == LoginType.NONE)
        {
            // Fail the change because we are not logged in
            Terminate();
            return;
        }
        GetConsumablesCallback();
    }
    void GetConsumablesCallback()
    {
        var storedUserData = AppManager.Instance.StorageManager.UserData;
        if (storedUserData != null)
        {
            Debug.Log("Successfully got consumables.");
            var allConsumableTypes = Enum.GetValues(typeof(ConsumableType));
            bool fail = false;
            List<ConsumableType> failedConsumables = new List<ConsumableType>();
            // An enum with no values terminates rather than finishes, even though nothing could be
            // short.
            if (allConsumableTypes.Length > 0)
            {
                foreach (ConsumableType cType in allConsumableTypes)
                {
                    Debug.Log("Consumable: " + cType.ToString() + " " + storedUserData.ConsumablesOwned.HowManyOwned(cType));
                    // Every type is checked even after a failure, so the callback receives the
                    // full list of short types.
                    if (!CheckConsumable(cType, storedUserData.ConsumablesOwned.HowManyOwned(cType), ref failedConsumables))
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
                if (NotEnoughConsumableCallback != null)
                {
                    NotEnoughConsumableCallback(_generalFailCallback, _suppressNotEnoughDialog, failedConsumables.Cast<int>().ToArray<int>(), TransactionType.CONSUMABLE);
                }
                Terminate();
                return;
            }
            Finish();
        }
        else
        {
            Debug.Log("Error getting consumables because UserData is null");
            Terminate();
            return;
        }
    }
    bool CheckConsumable(ConsumableType consumableType, int consumableAmount, ref List<ConsumableType> failedCurrencies)
    {
        bool success = true;
        // GetTotalCost gives the amount the prices require for this type. An owned count below it,
        // such as 4 against 5, records the type as short, while an equal count passes.
        int priceAmount = PriceObjectConsumable.GetTotalCost(this._prices, consumableType);
        if (consumableAmount < priceAmount)
        {
            failedCurrencies.Add(consumableType);
            success = false;
        }
        return success;
    }
}
