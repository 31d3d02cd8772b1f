/*
 * Builds a vertical store list. Refresh clears the table and adds, in order: specialty packs when
 * the configuration forces them visible, a fan-rewards row if a tiered-spending event is visible
 * now, then Offense and Defense sections of upgrades in sort-index order. When the current item
 * sale covers upgrades, each section's upgrades sit between a sale top bracket and a bottom
 * bracket that carries the sale end time. Every row added forwards its events to the table's
 * GameObject.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class StoreUpgradesMenu : ShellMenu
{
    public UIVTable table;
    public GameObject UpgradeItemPrefab;
    public GameObject draftPicksHeaderPrefab;
    public GameObject sale1TopBracketPrefab;
    public GameObject sale1BottomBracketPrefab;
    public GameObject whalePackItemPrefab;

    public override void Init()
    {
        base.Init();

        table.Init();

        Refresh();
    }

    public override void OnEnter()
    {
        base.OnEnter();

        // Sends UpdateItem to the table and its children so existing rows refresh without a
        // rebuild. Objects without that method are ignored.
        table.BroadcastMessage("UpdateItem", SendMessageOptions.DontRequireReceiver);
    }

    public override void OnExit()
    {
        base.OnExit();
    }

	public override void Refresh()
	{
        base.Refresh();
        table.Clear();
        // Every rebuild scrolls back to the top.
        table.SetScrollY(0.0f);

        if (AppManager.Instance.StorageManager.Configuration.MiscAppConfig.SpecialtyPacksForceVisible)
        {
            AddHeader(Strings.GetString("SPECIALTY PACKS"));
            foreach (SpecialtyPack whalePack in AppManager.Instance.StorageManager.Configuration.SpecialtyPacks.Items)
            {
                AddWhalePackItem(whalePack);
            }
        }

        UserData userData = AppManager.Instance.StorageManager.UserData;
        UserTieredSpendingEventData utsed = userData.UserTieredSpendingData.GetVisibleForRightNow();
		if (utsed != null)
		{
			AddFanRewardsItem(utsed);
		}

        Upgrades upgrades = AppManager.Instance.StorageManager.Configuration.Upgrades;
        int count = upgrades.Items.Length;
        
        AddHeader(Strings.GetString("OFFENSE"));

        Upgrade temp;
        ItemSale upgradeSale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
        // isSaleActive marks an open top bracket that still needs its bottom.
        // currentlyActiveSaleBottom carries the sale over so a new bracket can open under the
        // Defense header.
        bool currentlyActiveSaleBottom = false;
        bool isSaleActive = false;
        // A sale whose Upgrade flag is false opens no brackets.
        if (upgradeSale != null && upgradeSale.Upgrade)
        {
            AddSaleTopBracket(string.Format(Strings.GetString("UPGRADE SALE! UP TO {0}% OFF!"), upgradeSale.MaxPercentOff));
            currentlyActiveSaleBottom = false;
            isSaleActive = true;
        }

        // Sort indices run 1 to Items.Length. Gaps return null and are skipped, as are upgrades
        // whose MenuSection is not exactly "Offense".
        for (int i = 1; i <= count; i++)
        {
            temp = upgrades.GetBySortIndex(i);
            if (temp != null && temp.MenuSection == "Offense")
                AddUpgradeItem(temp.Category);
        }

        if (isSaleActive)
        {
            AddSaleBottomBracket(upgradeSale.SaleEndDate);
            isSaleActive = false;
            currentlyActiveSaleBottom = true;
        }

        AddHeader(Strings.GetString("DEFENSE"));

        // Brackets never span the Defense header: the Offense bracket closes above it and a new
        // one opens below it.
        if (currentlyActiveSaleBottom)
        {
            AddSaleTopBracket(string.Format(Strings.GetString("UPGRADE SALE! UP TO {0}% OFF!"), upgradeSale.MaxPercentOff));
            currentlyActiveSaleBottom = false;
            isSaleActive = true;
        }

        for (int i = 1; i <= count; i++)
        {
            temp = upgrades.GetBySortIndex(i);
            if (temp != null && temp.MenuSection == "Defense")
                AddUpgradeItem(temp.Category);
        }

        if (isSaleActive)
        {
            AddSaleBottomBracket(upgradeSale.SaleEndDate);
            isSaleActive = false;
        }
	}

	private void AddUpgradeItem(EUpgradeCategory category)
	{
	    GameObject gobj = (GameObject)GameObject.Instantiate(UpgradeItemPrefab);
        // Upgrade rows are keyed by category; headers, brackets and pack rows use a null key.
        table.AddItem(gobj, category);
        UpgradeItem ui = gobj.GetComponent<UpgradeItem>();
        if (ui != null)
            ui.Set(category);
        SetForwardEventsTarget(gobj, table.gameObject);
	}

    private void AddHeader(string title)
    {
        GameObject gobj = (GameObject)GameObject.Instantiate(draftPicksHeaderPrefab);
        if (gobj != null)
        {
            table.AddItem(gobj, null);
            DraftPicksHeader dph = gobj.GetComponent<DraftPicksHeader>();
            dph.Set(title);
            SetForwardEventsTarget(gobj, table.gameObject);
        }
    }

    private void AddSaleTopBracket(string strText)
    {
        GameObject gobj = (GameObject)GameObject.Instantiate(sale1TopBracketPrefab);
        if (gobj != null)
        {
            table.AddItem(gobj, null);
            SaleTopItem sti = gobj.GetComponent<SaleTopItem>();
            sti.Set(strText);
            SetForwardEventsTarget(gobj, table.gameObject);
        }
    }

    private void AddSaleBottomBracket(DateTime saleEndDateTime)
    {
        GameObject gobj = (GameObject)GameObject.Instantiate(sale1BottomBracketPrefab);
        if (gobj != null)
        {
            table.AddItem(gobj, null);
            SaleBottomItem sbi = gobj.GetComponent<SaleBottomItem>();
            sbi.Set(saleEndDateTime);
            SetForwardEventsTarget(gobj, table.gameObject);
        }
    }

    private void AddFanRewardsItem(UserTieredSpendingEventData utsed)
    {
        // The fan-rewards row comes from parent.CreateFullFanRewardsItem rather than a prefab held
        // by this menu.
        GameObject gobj = parent.CreateFullFanRewardsItem();
        if (gobj != null)
        {
            table.AddItem(gobj, null);
            SetForwardEventsTarget(gobj, table.gameObject);
            TieredSpenderItem tsi = gobj.GetComponent<TieredSpenderItem>();
            if (tsi != null)
            {
                tsi.Init(utsed);
            }
        }
    }
	
    private void AddWhalePackItem(SpecialtyPack whalePack)
    {
        // With no prefab assigned, no specialty pack row is added.
        if (whalePackItemPrefab != null)
        {
            GameObject gobj = (GameObject)GameObject.Instantiate(whalePackItemPrefab);
            if (gobj != null)
            {
                WhalePackItem wpi = gobj.GetComponent<WhalePackItem>();
                table.AddItem(gobj, null);
                wpi.Set(whalePack, OnWhalePackBuy);
                SetForwardEventsTarget(gobj, table.gameObject);
            }
        }
    }
    
	/// <summary>
	/// For a non-null pack, plays a sound, starts the IAP transaction with the pack's
	/// AppleIAPProductID, then reports the click. A null pack is ignored.
	/// </summary>
	private void OnWhalePackBuy(SpecialtyPack specialtyDivisionPack)
    {
        if (specialtyDivisionPack != null)
        {
            AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
            ShellManager.Instance.StartIAPTransaction(specialtyDivisionPack.AppleIAPProductID);
            GameAnalytics.ReportSpecialtyPackClicked(specialtyDivisionPack);
        }
    }
};
