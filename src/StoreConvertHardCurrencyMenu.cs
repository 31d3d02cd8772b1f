/*
 * Builds the store menu of hard-to-soft currency conversion packs and rebuilds it through Refresh
 * on every entry. Each pack gets an item from the prefab whose click calls back here to request
 * the conversion, and the outcome is shown as a notification.
 */
using UnityEngine;

public class StoreConvertHardCurrencyMenu : ShellMenu
{	
    public GameObject ConvertHardCurrencyItemPrefab = null;
    public UIXTable table = null;

    public override void Init()
    {}

    public override void OnEnter()
    {
        base.OnEnter();

        Refresh();
    }

    public override void OnExit()
    {}

    public override void Refresh()
    {
        table.Clear();

        // just one single column with all the fun stuff!
        table.AddColumn();
		
		HardToSoftConversionPacks hcps = AppManager.Instance.StorageManager.Configuration.HardToSoftConversionPacks;
		// Sort indexes run from 1 to the pack count, so packs appear in sort order and any index
		// without a pack is skipped.
		for (int index = 1, length = hcps.Items.Length; index <= length; index++)
		{
			HardToSoftConversionPack hcp = hcps.GetBySortIndex(index);
			if (hcp != null)
			{
				AddConvertHardCurrencyItem(hcp);  
			}
		}

        // The first cell is selected only after all items are added.
        table.SetSelection(0, 0, true);		
	}

	private void AddConvertHardCurrencyItem(HardToSoftConversionPack hcp)
    {
        // The prefab must carry a ConvertHardCurrencyItem, because Set is called on it without a
        // null check.
        GameObject go = (GameObject)Object.Instantiate(ConvertHardCurrencyItemPrefab);

        if (go != null)
        {
            ConvertHardCurrencyItem item = go.GetComponent<ConvertHardCurrencyItem>();

            item.Set(hcp, ConvertHardCurrencyCallback);

            table.AddItem(go);
        }
    }

	private void ConvertHardCurrencyCallback(HardToSoftConversionPack hcp)
	{
		// and convert them!
		AppManager.Instance.StorageManager.ConvertHardCurrency(hcp, ConvertCurrencyCallback);
	}
		
	private void ConvertCurrencyCallback(bool success)
	{
		if(success)
		{
			ShellManager.Instance.ShowNotificationDialog("Success", null);
		}
		else
		{
			ShellManager.Instance.ShowNotificationDialog("Could not convert", null);
		}
	}
}
