/*
 * Shows one franchise roster player through a FranchisePlayerItem, with buttons that close the
 * dialog or go to the franchise screen.
 */
using Zenmetor.Localization;
using UnityEngine;

public class DialogFranchisePlayer : UIDialog
{
    public FranchisePlayerItem PlayerItem;

    public void Init (FranchiseRosterPlayer player)
    {
        if (this.PlayerItem != null)
        {
            this.PlayerItem.Set(player);
        }
    }

    private void BuyPressed()
    {
        Close();
    }

    /// <summary>
    /// FranchisePressed is called before Close, so navigation starts while this dialog is still
    /// open.
    /// </summary>
    private void GoToStorePressed()
    {
        ShellManager.Instance.FranchisePressed();
        Close();
    }
}
