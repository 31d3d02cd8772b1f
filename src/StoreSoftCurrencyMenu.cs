/*
 * Lists soft-currency packs in a single-column table and credits a pack's amount when its buy
 * callback fires. Refresh runs on each entry: it clears the table, adds column 0, creates one item
 * per pack in sort order and selects the first row.
 */
using UnityEngine;

public class StoreSoftCurrencyMenu : ShellMenu
{
    public GameObject softCurrencyItemPrefab;
    public UIXTable table;

    public override void Init()
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Refresh();
    }

    public override void OnExit()
    {
    }

    public override void Refresh()
    {
        table.Clear();
        table.AddColumn();

        SoftCurrencyPacks scps = AppManager.Instance.StorageManager.GetSoftCurrencyPacks();
        // Sort indices are taken as 1 to Items.Length. An index with no pack returns null and is
        // skipped.
        for (int i = 1, count = scps.Items.Length; i <= count; i++)
        {
            CurrencyPack scp = scps.GetBySortIndex(i);
            if (scp != null)
                AddSoftCurrencyItem(scp);
        }
        table.SetSelection(0, 0, true);
    }

    private void AddSoftCurrencyItem(CurrencyPack scp)
    {
        GameObject item = (GameObject)GameObject.Instantiate(softCurrencyItemPrefab);
        if (item != null)
        {
            BuySoftCurrencyItem bsci = item.GetComponent<BuySoftCurrencyItem>();
            bsci.Set(scp, BuySoftCurrencyCallback);
            table.AddItem(item, 0, null);
        }
    }

    private void BuySoftCurrencyCallback(CurrencyPack scp)
    {
        // ProposeClick gates the purchase; when it refuses, no currency is applied.
        if (!ShellManager.Instance.ProposeClick(gameObject.collider, NaveClickType.PAID))
            return;

        AppManager.Instance.StorageManager.ApplyCurrencyDelta(ECurrencyType.SOFT, scp.Amount, null, false);
    }
};
