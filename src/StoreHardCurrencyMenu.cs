/*
 * Lists the hard-currency packs in one column, rebuilt on each OnEnter, and credits a pack's
 * amount when its row's callback fires.
 */
using UnityEngine;

public class StoreHardCurrencyMenu : ShellMenu
{
	public GameObject hardCurrencyItemPrefab;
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
		HardCurrencyPacks hcps = AppManager.Instance.StorageManager.GetHardCurrencyPacks();
		int count = hcps.Items.Length;
		// Sort indices run from 1 to count, and nulls are skipped.
		for(int i = 1; i <= count; i++)
		{
			CurrencyPack hcp = hcps.GetBySortIndex(i);
			if(hcp != null)
			{
				AddHardCurrencyItem(hcp);				
			}
		}
		// Selects the first cell of the rebuilt column.
		table.SetSelection(0, 0, true);
	}
	
	
	private void AddHardCurrencyItem(CurrencyPack hcp)
	{
		GameObject itemRoot = (GameObject)Instantiate(hardCurrencyItemPrefab);
		if (itemRoot != null)
		{
			table.AddItem(itemRoot, 0, null);
			BuyHardCurrencyItem nis = itemRoot.GetComponent<BuyHardCurrencyItem>();
			nis.Set(hcp, BuyHardCurrencyCallback);
		}
	}
	
	private void BuyHardCurrencyCallback(CurrencyPack hcp)
	{
		// If ProposeClick refuses the click, nothing is credited.
		if (!ShellManager.Instance.ProposeClick(gameObject.collider))
			return;
		AppManager.Instance.StorageManager.ApplyCurrencyDelta(ECurrencyType.HARD, (int)(hcp.Amount), null);
	}
}
