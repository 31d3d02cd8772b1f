/*
 * Fills a larger draft pick card and handles its own buttons instead of taking actions from the
 * caller. Set decides buy or open mode from the owned count and totals the prices from the pick's
 * transaction definition. It also picks an icon by pick ID, chooses which colored button to show,
 * and returns true when the pick is owned. ClickAction and InfoAction then open ShellManager
 * popups, each first asking StoreManager whether players are available for the pick.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DraftPickNewItem : MonoBehaviour
{
    #region Public Properties
    public UILabel abbreviation;
    public UILabel name;
    public UILabel description;
    public UILabel price;

    public GameObject BuyButtonBlue;
    public GameObject BuyButtonGreen;

    public GameObject HardCurrencyIcon;
    public GameObject SoftCurrencyIcon;
    #endregion Public Properties

    #region Private Properties
    DraftPick _dp = null;
    TransactionDefinition _draftPickTransactionDef = null;
    PriceObjectCurrency[] _draftPickCurrencyObjs = null;
    int _draftPickHardCost = 0;
    int _draftPickSoftCost = 0;

    bool buyMode = false;

    public Transform DraftPickLocation;

    public GameObject numberOnePickIcon;
    public GameObject firstRoundPickIcon;
    public GameObject secondRoundPickIcon;
    public GameObject lateRoundPickIcon;
    public GameObject positionalPickIcon;
    #endregion Private Properties

    /// <summary>
    /// Returns false in buy mode and true when the user owns at least one of this pick.
    /// </summary>
    public bool Set(DraftPick dp)
    {
        int availableAmount = AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(dp);
        if (availableAmount == 0)
        {
            buyMode = true;
        }
        else
        {
            buyMode = false;
        }

        _dp = dp;
        _draftPickTransactionDef = _dp.GetTransactionDefinition();
        _draftPickCurrencyObjs = _draftPickTransactionDef.CurrencyPriceObjects.ToArray();
        _draftPickSoftCost = PriceObjectCurrency.GetTotalCost(_draftPickCurrencyObjs, ECurrencyType.SOFT);
        _draftPickHardCost = PriceObjectCurrency.GetTotalCost(_draftPickCurrencyObjs, ECurrencyType.HARD);

        if (name != null)
        {
            name.text = Strings.GetString(dp.Name).ToUpper();
        }
        if (abbreviation != null)
        {
            abbreviation.text = dp.Abbreviation;
        }

        //get icon
        bool isSet = false;
        if(numberOnePickIcon != null)
        {
            numberOnePickIcon.SetActive(dp.ID == "NumberOneDraftPick");
            if(numberOnePickIcon.activeSelf)
            {
                isSet = true;
            }
        }
        if(firstRoundPickIcon != null)
        {
            firstRoundPickIcon.SetActive(dp.ID == "FirstRoundDraftPick");
            if(firstRoundPickIcon.activeSelf)
            {
                isSet = true;
            }
        }
        if(secondRoundPickIcon != null)
        {
            secondRoundPickIcon.SetActive(dp.ID == "SecondRoundDraftPick");
            if(secondRoundPickIcon.activeSelf)
            {
                isSet = true;
            }
        }
        if(lateRoundPickIcon != null)
        {
            lateRoundPickIcon.SetActive(dp.ID == "LateRoundDraftPick");
            if(lateRoundPickIcon.activeSelf)
            {
                isSet = true;
            }
        }
        if(positionalPickIcon != null)
        {
            positionalPickIcon.SetActive(!isSet);
        }


        // Buy mode shows the description and a price, hard first if above zero, otherwise soft.
        if (buyMode)
        {
            if (description != null)
            {
                description.text = Strings.GetString(dp.Description);
            }

            if (price != null)
            {
                if (_draftPickHardCost > 0)
                {
                    price.text = _draftPickHardCost.ToString();
                }
                else if (_draftPickSoftCost > 0)
                {
                    price.text = _draftPickSoftCost.ToString();
                }
            }

            // Buttons are chosen with soft tested first: a soft cost above zero shows the blue
            // button with the soft icon. Otherwise a hard cost above zero shows the green button
            // with the hard icon. With both costs zero, the buttons keep their previous state.
            if (_draftPickSoftCost > 0)
            {
                
                if (BuyButtonBlue != null)
                {
                    if (SoftCurrencyIcon != null)
                    {
                        SoftCurrencyIcon.SetActive(true);
                    }
                    
                    BuyButtonBlue.SetActive(true);
                }
                if (BuyButtonGreen != null)
                {
                    BuyButtonGreen.SetActive(false);
                }

            }
            else if (_draftPickHardCost > 0)
            {
                
                if (BuyButtonGreen != null)
                {
                    if (HardCurrencyIcon != null)
                    {
                        HardCurrencyIcon.SetActive(true);
                    }
                    
                    BuyButtonGreen.SetActive(true);
                }
                if (BuyButtonBlue != null)
                {
                    BuyButtonBlue.SetActive(false);
                }
            }

            return false;
        }
        else
        {
            // Owned mode turns the blue button into an "Open" button with no currency icon and
            // shows the owned count as the description.
            if (price != null)
            {
                price.text = Strings.GetString("Open");
            }

            if (description != null)
            {
                description.text = string.Format(Strings.GetString("{0} Owned"), availableAmount);
            }

            if (BuyButtonBlue != null)
            {
                SoftCurrencyIcon.SetActive(false);
                BuyButtonBlue.SetActive(true);
            }
            if (BuyButtonGreen != null)
            {
                HardCurrencyIcon.SetActive(false);
                BuyButtonGreen.SetActive(false);
            }

            return true;//owned
        }
    }

    /// <summary>
    /// Uses the mode chosen by the last Set call.
    /// </summary>
    public void ClickAction()
    {
        if (buyMode)
        {
            OnDraftPickBuy(_dp);
        }
        else
        {
            OnDraftPickOpen(_dp);
        }
    }

    public void InfoAction()
    {
        OnDraftPickInfo(_dp);
    }



    #region Handling Button Callbacks

    /// <summary>
    /// Shows the draft pick popup when StoreManager reports players available for one pick of this
    /// type, otherwise the no-players popup. The info path passes different flags to both calls
    /// than buy and open do.
    /// </summary>
    private void OnDraftPickInfo(DraftPick dp)
    {

        if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp, 1, true))
        {
            //Open a popup 
            ShellManager.Instance.ShowDraftPickPopup(dp, false, null, false, false);
        }
        else
        {
			ShellManager.Instance.ShowNoPlayersAvailablePopup(false);
        }
    }

    /// <summary>
    /// Buy and open make the same availability check and popup call. Buy also sets a UserData flag
    /// when the user owns no draft picks yet.
    /// </summary>
    private void OnDraftPickBuy(DraftPick dp)
    {
        if (!AppManager.Instance.StorageManager.UserData.DoesUserOwnAnyDraftPicks())
        {
            //Dont wait for the next day the tutorial runs, we know we want this tutorial
            AppManager.Instance.StorageManager.UserData.bTemporarilyDisableDraftPickHelp = true;
        }

        if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp, 1, false))
        {
            ShellManager.Instance.ShowDraftPickPopup(dp, true, null, false, false);
        }
        else
        {
			ShellManager.Instance.ShowNoPlayersAvailablePopup(false);
        }
    }

    private void OnDraftPickOpen(DraftPick dp)
    {
        if (AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp, 1, false))
        {
            ShellManager.Instance.ShowDraftPickPopup(dp, true, null, false, false);
        }
        else
        {
			ShellManager.Instance.ShowNoPlayersAvailablePopup(false);
        }
    }


    #endregion Handling Button callbacks
}
