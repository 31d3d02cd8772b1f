/*
 * Sends the player to the consumables screen when they lack franchise coins, then closes.
 */
using UnityEngine;

public class DialogNotEnoughFranchiseCoins : UIDialog
{
    private void BuyAction()
    {
        ShellManager.Instance.ConsumablesPressed();
        Close();
    }
}
