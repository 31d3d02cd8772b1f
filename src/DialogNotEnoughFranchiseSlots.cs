/*
 * Warns about lacking franchise slots; Init refreshes the slot count display and the buy button
 * only closes the dialog.
 */
using UnityEngine;

public class DialogNotEnoughFranchiseSlots : UIDialog
{
    public FranchiseSlotsInfo SlotsItem;

    public void Init()
    {
        if (SlotsItem != null)
        {
            SlotsItem.UpdateCount();
        }
    }

    private void BuyPressed()
    {
        this.Close();
    }
}
