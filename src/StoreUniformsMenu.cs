/*
 * Shows store uniforms in a table with one column per uniform, filtered through a popup of uniform
 * filter categories. For the selected uniform it drives the buy, owned and active panels and the
 * sale banner. Init builds the filter list and runs the first Refresh, and Refresh rebuilds the
 * columns in SortIndex order. Selection changes call OnSelectionChanged, which stores the uniform
 * in _uniform for the buy and activate handlers. A successful purchase activates the uniform,
 * reports the spend and has the shell update other menus, while Update keeps the sale countdown
 * ticking.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenmetor.Localization;

public class StoreUniformsMenu : ShellMenu
{
    public GameObject uniformPrefab;
    public UIXTable table;

    public GameObject ownedRoot;
    public GameObject buyRoot;
    public GameObject activeRoot;
    public UILabel priceLabel;
    public GameObject hcSprite;
    public GameObject scSprite;

    public UIPopupList filterList;
    public UILabel uniformTypeLabel;
    /// <summary>
    /// Uniform last resolved by OnSelectionChanged. The buy and activate handlers act on it, so a
    /// selection must have been resolved before they run.
    /// </summary>
    private Uniform _uniform;

    /// <summary>
    /// Distinct Filter values in first-seen order. Entry k here matches popup item k+1, because
    /// popup item 0 is "All".
    /// </summary>
    private List<string> uniformFilters = new List<string>();
    /// <summary>
    /// Null means no filter ("All"). Otherwise it holds a value from uniformFilters, compared
    /// against each Uniform.Filter in Refresh.
    /// </summary>
    private string currentUniformType;
    
    public GameObject saleLeft;
    public GameObject saleRight;
    public UILabel saleLeftLabel;
    public UILabel saleRightLabel;
    /// <summary>
    /// End of the active sale, stored when an unowned uniform on sale is selected and read by
    /// GetTimeRemainingLabel.
    /// </summary>
    private DateTime _saleEndTime;

    public override void Init()
    {
        base.Init();

        if (filterList != null)
        {
            uniformFilters.Clear();
            // "All" is added first so that popup index 0 means no filter, which
            // OnFilterSelectionChanged relies on.
            filterList.items.Add(Strings.GetString("All"));
            foreach (Uniform u in AppManager.Instance.StorageManager.Configuration.Uniforms.Items.Values)
            {
                // Duplicates are skipped. For example, filters A, B, A give the list [A, B] and
                // the popup items All, A, B.
                if (!uniformFilters.Contains(u.Filter))
                {
                    uniformFilters.Add(u.Filter);
                }
            }
            for (int i = 0; i < uniformFilters.Count; i++)
            {
                filterList.items.Add(Strings.GetString(uniformFilters[i]));
            }

            // The initial selection is set before the handler is subscribed on the next line.
            filterList.selection = filterList.items[0];
            filterList.onSelectionChange += OnFilterSelectionChanged;
        }

        Refresh();
    }

    private void OnFilterSelectionChanged(string item)
    {
        // Maps the chosen label back to a filter by position: index 0 is "All" and index i is
        // uniformFilters[i-1]. For example, the third item (index 2) selects uniformFilters[1].
        int index = filterList.items.IndexOf(item);
        if(index == 0)
        {
            currentUniformType = null;
        }
        else
        {
            currentUniformType = uniformFilters[index - 1];
        }
        
        AppManager.Instance.GameSoundManager.PlayUIClick();
        Refresh();
        // Updates the panels for the column that Refresh just selected.
        OnSelectionChanged();
    }

    public override void OnEnter()
    {
        base.OnEnter();

        // Subscribed only while the menu is entered, and OnExit removes it, so matched enter/exit
        // pairs leave a single subscription.
        table.SelectionChangeEvent += OnSelectionChanged;
    }

    public override void OnExit()
    {
        base.OnExit();

        table.SelectionChangeEvent -= OnSelectionChanged;
    }

    public override void Refresh()
    {
        table.Clear();
        List<Uniform> uniforms = AppManager.Instance.StorageManager.Configuration.Uniforms.ToList();
        // Ascending SortIndex, so the column order follows the configured sort order.
        uniforms.Sort(delegate(Uniform u1, Uniform u2) { return u1.SortIndex.CompareTo(u2.SortIndex); });

        for (int i = 0; i < uniforms.Count; i++)
        {
            // A null or empty filter lets every uniform through. Only uniforms marked
            // AvailableInStore get a column.
            if (string.IsNullOrEmpty(currentUniformType) || currentUniformType.Equals(uniforms[i].Filter))
            {
                if (uniforms[i].AvailableInStore)
                {
                    AddUniformItem(uniforms[i]);
                }
            }
        }
        
        table.SetSelection(0, 0, true);
    }

    private void AddUniformItem(Uniform u)
    {
        GameObject gobj = (GameObject)GameObject.Instantiate(uniformPrefab);
        if (gobj != null)
        {
            // Each uniform gets its own column, keyed by its ID. OnSelectionChanged reads that key
            // back through GetSelectedItemId.
            int column = table.AddColumn();
            table.AddItem(gobj, column, u.ID);

            UniformItem ui = gobj.GetComponent<UniformItem>();
            bool owned = AppManager.Instance.StorageManager.UserData.UniformsOwned.Items.Contains(u.ID);
            ui.Set(u, owned, null);
        }
    }

    private void OnBuyUniformClick()
    {
        AppManager.Instance.StorageManager.BuyUniform(_uniform, OnBuyUniform);
    }

    private void OnActivateUniformClick()
    {
        AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
        // The active uniform is set in memory and then saved. OnSelectionChanged then switches the
        // panel to the active state.
        AppManager.Instance.StorageManager.UserData.ActiveUniform = _uniform;
        AppManager.Instance.StorageManager.SaveActiveUniform(null);
        OnSelectionChanged();
    }

    /// <summary>
    /// Same as OnActivateUniformClick but without the sound. OnBuyUniform uses it after a purchase.
    /// </summary>
    private void OnActivateUniformClickWithoutSound()
    {
        AppManager.Instance.StorageManager.UserData.ActiveUniform = _uniform;
        AppManager.Instance.StorageManager.SaveActiveUniform(null);
        OnSelectionChanged();
    }


    /// <summary>
    /// Callback from BuyUniform; on failure nothing happens. On success it shows the purchased
    /// dialog and activates the uniform. It then reports the spend using GetPriceForUser at that
    /// moment, flagged as hard currency when the cost type is HARD.
    /// </summary>
    public void OnBuyUniform(bool success)
    {
        if (success)
        {
            ShellManager.Instance.ShowUniformPurchasedDialog(_uniform, OnNotificationClose);
            OnActivateUniformClickWithoutSound();
            UniformCost uc = AppManager.Instance.StorageManager.Configuration.UniformCosts.GetByType(_uniform.Type);
            int costToBuyUniform = uc.GetPriceForUser();
            bool costIsHC = uc.PriceCurrencyType == ECurrencyType.HARD;
            GameAnalytics.ReportCurrencySpentOnAnItem(costIsHC, costToBuyUniform, _uniform.ID, "Uniform");
            ShellManager.Instance.UpdateMenusAfterUniformBought();
        }
    }

    public void OnNotificationClose(bool success)
    {
    }

    public void OnLeftClick()
    {
        int column = table.GetSelectedColumn();
        // At column 0 nothing happens, so no sound plays.
        if (column > 0)
        {
            AppManager.Instance.GameSoundManager.PlayPitchThrown(Vector3.zero);
            table.SetSelection(column - 1, 0, true);
        }
    }

    public void OnRightClick()
    {
        int column = table.GetSelectedColumn();
        // Stops at the last column (count - 1).
        if (column < table.GetColumnsCount() - 1)
        {
            AppManager.Instance.GameSoundManager.PlayPitchThrown(Vector3.zero);
            table.SetSelection(column + 1, 0, true);
        }
    }

    public void OnSelectionChanged()
    {
        // The selected item's key is the uniform ID stored by AddUniformItem. An ID missing from
        // the configuration logs an error and leaves the panels unchanged.
        string uniformId = table.GetSelectedItemId() as string;
        if (!AppManager.Instance.StorageManager.Configuration.Uniforms.Items.ContainsKey(uniformId))
        {
            Debug.LogError("StoreUniformsMenu: uniform ID " + uniformId + " not found in configuration!");
            return;
        }

        bool owned = AppManager.Instance.StorageManager.UserData.UniformsOwned.Items.Contains(uniformId);

        Uniform u = AppManager.Instance.StorageManager.Configuration.Uniforms.Items[uniformId];

        if (u != null)
        {
            _uniform = u;
            if(uniformTypeLabel != null)
            {
                uniformTypeLabel.text = Strings.GetString(u.Type);
            }
            // The three panels are exclusive: active means owned and equipped, owned means owned
            // but not equipped, and buy means not owned.
            if (owned)
            {
                // Ownership and activity are matched by ID string, not by object.
                bool isActive = AppManager.Instance.StorageManager.UserData.ActiveUniform.ID.Equals(uniformId);
                if (isActive)
                {
                    if (ownedRoot != null)
                        ownedRoot.SetActive(false);
                    if (buyRoot != null)
                        buyRoot.SetActive(false);
                    if (activeRoot != null)
                        activeRoot.SetActive(true);
                }
                else
                {
                    if (ownedRoot != null)
                        ownedRoot.SetActive(true);
                    if (buyRoot != null)
                        buyRoot.SetActive(false);
                    if (activeRoot != null)
                        activeRoot.SetActive(false);
                }

                //Sales Check
                if (saleLeft != null)
                    saleLeft.SetActive(false);
                // Owned uniforms show neither sale banner.
                if (saleRight != null)
                    saleRight.SetActive(false);
            }
            else
            {
                if (ownedRoot != null)
                    ownedRoot.SetActive(false);
                if (buyRoot != null)
                    buyRoot.SetActive(true);
                if (activeRoot != null)
                    activeRoot.SetActive(false);

                // Price and currency come from the cost entry for the uniform's Type. SOFT shows
                // scSprite, and any other currency type shows hcSprite.
                UniformCost uc = AppManager.Instance.StorageManager.Configuration.UniformCosts.GetByType(u.Type);
                if (priceLabel != null)
                    priceLabel.text = uc.GetPriceForUser().ToString();
                if (uc.PriceCurrencyType == ECurrencyType.SOFT)
                {
                    if (scSprite != null)
                        scSprite.SetActive(true);
                    if (hcSprite != null)
                        hcSprite.SetActive(false);
                }
                else
                {
                    if (scSprite != null)
                        scSprite.SetActive(false);
                    if (hcSprite != null)
                        hcSprite.SetActive(true);
                }

                //Sales Check
                if (uc.IsCurrentlyOnSale())
                {
                    // The cost entry decides whether a sale applies, but the banner text and end
                    // time come from whichever ItemSale is active now.
                    ItemSale activeItemSale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
                    _saleEndTime = activeItemSale.SaleEndDate;

                    if (saleLeft != null)
                    {
                        saleLeft.SetActive(true);
                        if (saleLeftLabel != null)
                        {
                            // MaxPercentOff fills the {0} in the localized format string.
                            saleLeftLabel.text = string.Format(Strings.GetString("UNIFORM SALE! UP TO {0}% OFF!"), activeItemSale.MaxPercentOff);
                        }
                    }
                    
                    if (saleRight != null)
                    {
                        saleRight.SetActive(true);
                        if (saleRightLabel != null)
                        {
                            saleRightLabel.text = GetTimeRemainingLabel();
                        }
                    }                    
                }
                else
                {
                    if (saleLeft != null)
                        saleLeft.SetActive(false);
                    if (saleRight != null)
                        saleRight.SetActive(false);
                }
            }
        }

    }

    private string GetTimeRemainingLabel()
    {
        string saleTimerStr = null;
        // Remaining time is the sale end minus StorageManager's current time. For example, 90
        // minutes before the end gives a 1:30:00 span for StringUtils. Zero or less gives an empty
        // string, so the label blanks once the sale is over.
        TimeSpan saleTimeRemaining = _saleEndTime - AppManager.Instance.StorageManager.CurrentDateTime();
        if (saleTimeRemaining > TimeSpan.Zero)
        {
            saleTimerStr = string.Format(Strings.GetString("SALE ENDS IN: {0}"), StringUtils.GetTimeRemainingLabel(saleTimeRemaining));
        }
        else
        {
            saleTimerStr = string.Empty;
        }
        return saleTimerStr;

    }

    public void Update()
    {
        // Runs every frame, but relabels only while the right banner is visible, which keeps the
        // countdown current.
        if (saleRight != null && saleRight.activeSelf && saleRightLabel != null)
        {
            saleRightLabel.text = GetTimeRemainingLabel();
        }
    }

};
