/*
 * Runs a currency shop dialog that fills one scrolling table with one of three lists:
 * hard-currency packs, soft-currency packs, or hard-to-soft conversion packs. Setup picks the
 * first list from the mode. The Setup*Options methods can then be called again to switch tabs;
 * each clears the table, rebuilds rows from prefabs and records the shown tab in
 * bHardCurrencyMode, which HeaderValues reads every frame to swap the tab art and refresh the
 * balances. Buying a pack reports analytics, starts the store transaction, calls the caller's
 * callback with true and closes; the close button calls it with false. Conversion rows leave the
 * dialog open and only play a sound when the conversion reports back.
 */
using UnityEngine;
using System.Linq;

public class DialogPurchaseCurrency : UIDialog
{
    #region Public Properties
    public UIVTable table;
    public GameObject HardCurrencyItemPrefab;
    public GameObject SoftCurrencyItemPrefab;
    public GameObject ConvertHardCurrencyItemPrefab;
    public UILabel SoftCurrency;
    public UILabel HardCurrency;   
    public UILabel CashInactiveLabel;    
    public UILabel GoldInactiveLabel;
    public GameObject HardCurrencyActive;
    public GameObject HardCurrencyInactive;    
    public GameObject SoftCurrencyActive;
    public GameObject SoftCurrencyInactive;
    public GameObject addFreeGoldPrefab;
    public GameObject NoVideosAvailablePrefab;
    public GameObject NoAdsMessage;
    public BadgeItem MoreGamesBadge;
    public GameObject FreeStuffRoot;
    #endregion

    #region Private Properties
    string IAPProductID = null;
    /// <summary>
    /// Caller's result hook, which may be null. It is invoked with true right after a purchase
    /// transaction is started, before any result from it, and with false when the close button is
    /// used.
    /// </summary>
    System.Action<bool> _callback = null;    
    /// <summary>
    /// Snapshot of validated store product IDs taken in Setup. Pack IDs are lowercased before
    /// lookup and must match an entry exactly, e.g. pack ID "Gold.Small" matches only "gold.small".
    /// </summary>
    string[] validatedProductIDs;
    /// <summary>
    /// True after the hard list is built and false after the soft or conversion list. HeaderValues
    /// uses it for the tab art, and the list builders use it to decide whether a tab switch clicks.
    /// </summary>
    bool bHardCurrencyMode = false;
    /// <summary>
    /// Stays false while Setup builds the first list, so the opening build is silent; later tab
    /// switches may click.
    /// </summary>
    bool bPlaySetupSound = false;
    /// <summary>
    /// Set in Setup to true only for users whose monetized count is zero, and always false in
    /// conversion mode.
    /// </summary>
    bool bShowNoAdsMessage = false;
    /// <summary>
    /// Hidden when free gold and similar offers are suppressed.
    /// </summary>
    public GameObject GetMoreStuffPanel;
    /// <summary>
    /// Kept from Setup so the parameterless SetupHardCurrencyOptions, used for tab switches, keeps
    /// the same suppression.
    /// </summary>
    bool _bSurpressFreeGoldAndSimilar = false;
    #endregion    

    #region Initialization Methods
    /// <summary>
    /// Must run before the dialog is used, because it caches the validated IDs and the callback
    /// that the list builders and buy handlers read.
    /// </summary>
    public void Setup(EDialogPurchaseCurrencyMode mode, System.Action<bool> callback, bool bSurpressFreeGoldAndSimilar =  false)
    {
        AIAP_Wrapper.Instance.ClearSubs();
        bPlaySetupSound = false;
        _bSurpressFreeGoldAndSimilar = bSurpressFreeGoldAndSimilar;

        // Taken once per Setup, so products validated later are not offered until Setup runs
        // again.
        validatedProductIDs = AppManager.Instance.GetIAPValidatedProducts().Select(i => i.productIdentifier).ToArray();
        _callback = callback;        
        
        // Any unlisted mode falls back to the hard-currency list, the same as HardCurrencyMode.
        switch (mode)
        {
            case EDialogPurchaseCurrencyMode.HardCurrencyMode:
                bShowNoAdsMessage = (AppManager.Instance.StorageManager.UserData.HasMonetizedCount == 0);
                SetupHardCurrencyOptions(bSurpressFreeGoldAndSimilar);
                break;
            case EDialogPurchaseCurrencyMode.SoftCurrencyMode:
                bShowNoAdsMessage = (AppManager.Instance.StorageManager.UserData.HasMonetizedCount == 0);
                SetupSoftCurrencyOptions();
                break;
            case EDialogPurchaseCurrencyMode.ConvertHardToSoftMode:
                bShowNoAdsMessage = false;
                SetupConvertCurrencyOptions();
                break;
            default:
                bShowNoAdsMessage = (AppManager.Instance.StorageManager.UserData.HasMonetizedCount == 0);
                SetupHardCurrencyOptions(bSurpressFreeGoldAndSimilar);
                break;
        }

        // From here on, switching tabs may play a click.
        bPlaySetupSound = true;

        // Refreshes the header at once instead of waiting for the first Update, so it matches the
        // list just built.
        HeaderValues();

        // Free stuff is hidden when the configuration disables free gold or the caller suppresses
        // it. Otherwise it keeps its prefab state.
        if (FreeStuffRoot != null &&
            (!AppManager.Instance.StorageManager.Configuration.MiscAppConfig.FreeGoldEnabled || bSurpressFreeGoldAndSimilar))
        {
                // turn off the free stuff if the feature is globally disabled
                FreeStuffRoot.SetActive(false);
        }

        if (MoreGamesBadge != null)
        {
            MoreGamesBadge.Set(null);
        }

        // The launch content request goes only to users who have never monetized, or to any user
        // in a debug build.
        if ((AppManager.Instance.StorageManager.UserData.HasMonetizedCount == 0) || ADebug.IsBuildDebug())
        {
            Zenmetor.PlayHavenInterface.ContentRequest("bank_launch");
        }

        if (GetMoreStuffPanel != null)
        {
            // The panel is shown unless the caller suppressed free gold and similar offers.
            GetMoreStuffPanel.SetActive(!bSurpressFreeGoldAndSimilar);
        }
    }
    #endregion

    #region Button Handling
    /// <summary>
    /// Close path without a purchase. It sends the close content request under the same condition
    /// as the launch request, then signals false to the callback.
    /// </summary>
    public void CloseDialog()
    {
        if ((AppManager.Instance.StorageManager.UserData.HasMonetizedCount == 0) ||  ADebug.IsBuildDebug())
        {
            Zenmetor.PlayHavenInterface.ContentRequest("bank_close");
        }

        AppManager.Instance.GameSoundManager.PlayUISlide();
        if (_callback != null)
        {
            _callback(false);
        }

        Close();
    }
    #endregion  

    /// <summary>
    /// Writes both balances into the active and the inactive tab labels, and shows one of the
    /// active or inactive objects per currency. For example, in hard mode HardCurrencyActive and
    /// SoftCurrencyInactive are on, and the other two are off.
    /// </summary>
    private void HeaderValues()
    {
        UserData ud = AppManager.Instance.StorageManager.UserData;
        // With no user data the labels keep their old text, but the tab toggles below still apply.
        if (ud != null)
        {
            if (SoftCurrency != null)
            {
                SoftCurrency.text = ud.SoftCurrency.ToString();
                CashInactiveLabel.text = ud.SoftCurrency.ToString();
            }
            if (HardCurrency != null)
            {
                HardCurrency.text = ud.HardCurrency.ToString();
                GoldInactiveLabel.text = ud.HardCurrency.ToString();
            }                        
        }

        if (HardCurrencyActive != null)
        {
            HardCurrencyActive.SetActive(bHardCurrencyMode);
        }
        if (HardCurrencyInactive != null)
        {
            HardCurrencyInactive.SetActive(!bHardCurrencyMode);
        }
        if (SoftCurrencyActive != null)
        {
            SoftCurrencyActive.SetActive(!bHardCurrencyMode);
        }
        if (SoftCurrencyInactive != null)
        {
            SoftCurrencyInactive.SetActive(bHardCurrencyMode);
        }
    }    

    #region Update
    /// <summary>
    /// Runs every frame, so the balances shown follow any change made while the dialog is open,
    /// such as a finished conversion.
    /// </summary>
    void Update()
    {
        HeaderValues();
    }

    #endregion Update

    #region Hard Currency
    /// <summary>
    /// Reuses the suppression flag stored by Setup, so a tab switch keeps free gold hidden if the
    /// caller asked for that.
    /// </summary>
    public void SetupHardCurrencyOptions()
    {
        SetupHardCurrencyOptions(_bSurpressFreeGoldAndSimilar);
    }

    /// <summary>
    /// Rows are added in this order: the no-ads message, the free gold item, then the eligible
    /// packs in configuration order.
    /// </summary>
    public void SetupHardCurrencyOptions(bool bSurpressFreeGoldAndSimilar)
    {
        // Clicks only when coming from another tab after Setup. Rebuilding the hard tab while it
        // is already shown stays silent.
        if (bPlaySetupSound && !bHardCurrencyMode)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        // The table is cleared first so that switching tabs does not stack rows from the previous
        // list.
        table.Clear();

        if (bShowNoAdsMessage)
        {
            AddNoAdsMessage();
        }        

        if (!bSurpressFreeGoldAndSimilar)
        {
            AddFreeGoldItem();
        }

        HardCurrencyPacks purchasePacks = AppManager.Instance.StorageManager.GetHardCurrencyPacks();
        

        // A hidden pack is shown only when it is recommended, and then it skips the validation
        // check. A visible pack needs its lowercased ID in validatedProductIDs; otherwise it is
        // left out.
        foreach (CurrencyPack pack in purchasePacks.Items)
        {
            bool hiddenPackOverride = false;

            //make sure you're seeing the right hidden packs
            if(pack.Hidden)
            {
                if(AIAP_Wrapper.Instance.CheckPackForRecommendation(pack.AppleIAPProductID.ToLower()))
                {
                    //if a pack is hidden, but it was recommended
                    hiddenPackOverride = true;
                }
                else
                {
                    //don't show a hidden pack that wasn't recommended
                    continue;
                }                
            }

            if (validatedProductIDs.Contains(pack.AppleIAPProductID.ToLower()) || hiddenPackOverride)
            {
                AddHardCurrencyItem(pack);
            }
        }

        // Set after the click check above, so that check compares against the previous tab.
        bHardCurrencyMode = true;
    }
    #endregion

    #region Soft Currency
    /// <summary>
    /// Unlike the hard list, hidden soft packs are always skipped and no free gold row is added. It
    /// clicks only when coming from the hard tab.
    /// </summary>
    public void SetupSoftCurrencyOptions()
    {
        if (bPlaySetupSound && bHardCurrencyMode)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();
        }

        table.Clear();

        if (bShowNoAdsMessage)
        {
            AddNoAdsMessage();
        }
        table.ScrollToTop();

        SoftCurrencyPacks purchasePacks = AppManager.Instance.StorageManager.GetSoftCurrencyPacks();
        foreach (CurrencyPack pack in purchasePacks.Items)
        {
            if (pack.Hidden)
            {
                continue;
            }

            if (validatedProductIDs.Contains(pack.AppleIAPProductID.ToLower()))
            {
                AddSoftCurrencyItem(pack);
            }
        }

        bHardCurrencyMode = false;
    }


 	/// <summary>
 	/// Lists every conversion pack from the configuration with no validation, no hidden filter and
 	/// no click sound. It leaves bHardCurrencyMode false, so the header shows the soft tab art.
 	/// </summary>
 	public void SetupConvertCurrencyOptions()
    {
        table.Clear();

        foreach (HardToSoftConversionPack pack in AppManager.Instance.StorageManager.Configuration.HardToSoftConversionPacks.Items)
        {
            AddConvertHardCurrencyItem(pack);
        }

        bHardCurrencyMode = false;
    }
    #endregion

    #region Handling Hard Shop Packs
    /// <summary>
    /// The row calls BuyHardCurrencyCallback with its pack when the player buys it.
    /// </summary>
    private void AddHardCurrencyItem(CurrencyPack pack)
    {
        GameObject obj = (GameObject)Instantiate(HardCurrencyItemPrefab);
        if (obj != null)
        {
            table.AddItem(obj, null);
            BuyHardCurrencyItem item = obj.GetComponent<BuyHardCurrencyItem>();

            item.Set(pack, BuyHardCurrencyCallback);

            // pass through component template calls on to shop
            this.SetForwardEventsTarget(obj, table.gameObject);
        }
    }

    private void AddNoAdsMessage()
    {
        GameObject obj = (GameObject)Instantiate(NoAdsMessage);
        if (obj != null)
        {
            table.AddItem(obj, null);
            NoAdsItem item = obj.GetComponent<NoAdsItem>();

            item.Set();

            // pass through component template calls on to shop
            this.SetForwardEventsTarget(obj, table.gameObject);
        }
    }
    /// <summary>
    /// Steps in order: report the click, play a sound, show the in-progress popup, start the
    /// transaction, signal true and close. The popup is skipped when IsBuildAmazon is true or no
    /// NetworkPopupsManager exists.
    /// </summary>
    private void BuyHardCurrencyCallback(CurrencyPack pack)
    {
        // analytics - event in progress for IAP
        GameAnalytics.ReportIAPPurchaseClicked(pack);

        // start IAP progress    
        AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);

        if (!AJavaTools.Properties.IsBuildAmazon() &&
            NetworkPopupsManager.Instance != null)
        {
            NetworkPopupsManager.Instance.ShowIAPInProgressPopup(Zenmetor.Localization.Strings.GetString("Purchase In Progress"));
        }

        AppManager.Instance.IAPStartTransaction(pack.AppleIAPProductID);

        if (_callback != null)
        {
            _callback(true);
        }

        Close();
    }    

    /// <summary>
    /// The button's message target is set to this dialog's object, so the press is sent here
    /// instead of to the row.
    /// </summary>
    private void AddFreeGoldItem()
    {
        GameObject obj = (GameObject)Instantiate(addFreeGoldPrefab);
        if (obj != null)
        {
            table.AddItem(obj, null);
            this.SetForwardEventsTarget(obj, table.gameObject);

            UIButtonMessageWithParam buttonLink = obj.GetComponent<UIButtonMessageWithParam>();
            if (buttonLink != null)
            {
                buttonLink.target = gameObject;
            }
        }
    }
    #endregion

    #region Handling Soft Shop Packs

    /// <summary>
    /// Same as AddHardCurrencyItem, but the row binds BuySoftCurrencyCallback.
    /// </summary>
    private void AddSoftCurrencyItem(CurrencyPack pack)
    {
        GameObject obj = (GameObject)Instantiate(SoftCurrencyItemPrefab);
        if (obj != null)
        {
            table.AddItem(obj, null);
            BuySoftCurrencyItem item = obj.GetComponent<BuySoftCurrencyItem>();

            item.Set(pack, BuySoftCurrencyCallback);

            // pass through component template calls on to shop
            this.SetForwardEventsTarget(obj, table.gameObject);
        }
    }
    /// <summary>
    /// Same steps as BuyHardCurrencyCallback, applied to a soft-currency pack.
    /// </summary>
    private void BuySoftCurrencyCallback(CurrencyPack pack)
    {
        // analytics - event in progress for IAP
        GameAnalytics.ReportIAPPurchaseClicked(pack);

        // start IAP progress    
        AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);

        if (!AJavaTools.Properties.IsBuildAmazon() &&         
            NetworkPopupsManager.Instance != null)
        {
            NetworkPopupsManager.Instance.ShowIAPInProgressPopup(Zenmetor.Localization.Strings.GetString("Purchase In Progress"));
        }

        AppManager.Instance.IAPStartTransaction(pack.AppleIAPProductID);

        if (_callback != null)
        {
            _callback(true);
        }

        Close();
    }

    #endregion Handling Soft Shop Packs

    #region Hard currency converting to Soft currency
    /// <summary>
    /// Unlike the other rows, no event forwarding to the table is set up here.
    /// </summary>
    private void AddConvertHardCurrencyItem(HardToSoftConversionPack pack)
    {
        GameObject obj = (GameObject)Instantiate(ConvertHardCurrencyItemPrefab);
        if (obj != null)
        {
            table.AddItem(obj, null);
            ConvertHardCurrencyItem item = obj.GetComponent<ConvertHardCurrencyItem>();

            item.Set(pack, ConvertHardCurrencyCallback);
        }
    }

    /// <summary>
    /// StorageManager carries out the conversion, and the dialog stays open. DialogCallback runs
    /// when it reports back.
    /// </summary>
    private void ConvertHardCurrencyCallback(HardToSoftConversionPack pack)
    {
        AppManager.Instance.StorageManager.ConvertHardCurrency(pack, DialogCallback);
    }
    #endregion Hard currency converting to Soft currency

    #region Handling Popups
    /// <summary>
    /// Plays the purchase sound whatever the success flag is. The balances refresh through Update.
    /// </summary>
    private void DialogCallback(bool success)
    {
        AppManager.Instance.GameSoundManager.PlayUICurrencyPurchased();
    }

    #endregion Handling popups

    /// <summary>
    /// Uses the store's own more-games feature when it is supported. Otherwise it shows the
    /// "more_games" ad placement.
    /// </summary>
    void MoreGamesPressed()
    {
        if (AIAP_Wrapper.Instance.IsSupported(Zenmetor.Plugins.AInAppPurchase.StoreCapability.GET_MORE_GAMES))
        {
            AIAP_Wrapper.Instance.LauchGetMoreGames();
        }
        else
        {           
            AAds_Wrapper.Instance.ShowPlacementAd("more_games");
        }
    }

    void GetFreeStuffPressed()
    {
        // Nothing happens unless ShellManager accepts this click for this collider and click type.
        if (ShellManager.Instance.ProposeClick(this.collider, ShellManager.EClicks.PURCHASECURRENCY_GETFREESTUFF))
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();

            ShellManager.Instance.ShowDialogGetFreeStuff();
        }
    }
}
