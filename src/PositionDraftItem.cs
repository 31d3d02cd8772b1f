/*
 * Drives one draft-pick store entry that either sells the pick or lets the user open an owned
 * copy. Set picks the mode from the owned count, caches the pick's soft and hard costs from its
 * transaction definition, and labels the price, description and buttons for that mode. ClickAction
 * and InfoAction first run this item's own availability check and popup, then invoke the optional
 * callbacks given to Set. Set must therefore run before either click handler.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;

public class PositionDraftItem : MonoBehaviour
{
    public UILabel name;
    public UILabel price;
	public UILabel labelSlot;
	public UILabel labelDescription;
    
	public GameObject BuyButtonBlue; // drafts cost soft? use blue button
	public GameObject BuyButtonGreen; // drafts cost hard? use green button
	
	public GameObject HardCurrencyIcon;
	public GameObject SoftCurrencyIcon;
	
    private DraftPick _dp;
	
	private TransactionDefinition _draftPickTransactionDef;
	private PriceObjectCurrency[] _draftPickCurrencyObjs;
	private int _draftPickHardCost;
	private int _draftPickSoftCost;
	
    /// <summary>
    /// Optional callbacks from Set; a null one means the click only runs the built-in check and
    /// popup.
    /// </summary>
    private Action<DraftPick> _buyAction = null;	
	private Action<DraftPick> _openAction = null;	
    private Action<DraftPick> _infoAction = null;

    /// <summary>
    /// True when the user owns none of this pick; Set writes it and ClickAction reads it to choose
    /// between buy and open.
    /// </summary>
    private bool buyMode;

    public void Set(DraftPick dp, Action<DraftPick> buyAction = null, Action<DraftPick> openAction = null, Action<DraftPick> infoAction = null)
    {
        // The owned count is read only here, so the mode and the owned-count text reflect the last
        // Set call until Set runs again.
        int ownedAmount = AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(dp);
        if (ownedAmount == 0)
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
		
        _buyAction = buyAction;
        _openAction = openAction;
        _infoAction = infoAction;

        if (name != null)
            name.text = Strings.GetString(dp.Name);

        if (buyMode)
        {
            if (price != null)
            {
                // Hard cost takes the price label when both costs are positive, e.g. soft 500 and
                // hard 20 shows 20, while the button choice below tests soft first.
                if (_draftPickHardCost > 0)
                {
                    price.text = _draftPickHardCost.ToString();
                }                    
                else if (_draftPickSoftCost > 0)
        		{
                    price.text = _draftPickSoftCost.ToString();
        		}		
            }
			
			if (labelDescription != null)
			{
				labelDescription.text = dp.Description.ToString();
			}
			
			// If both costs are zero, neither branch runs and the buttons and currency icons keep
			// whatever state they already had.
			if(_draftPickSoftCost > 0) // drafts cost soft? use blue button
			{
				if(BuyButtonBlue != null)
				{
					if(SoftCurrencyIcon != null)
					{
						SoftCurrencyIcon.SetActive(true);
					}
					
					BuyButtonBlue.SetActive(true);
				}
				if(BuyButtonGreen != null)
				{
					BuyButtonGreen.SetActive(false);
				}
			}
			else if(_draftPickHardCost > 0) // drafts cost hard? use green button
			{
				if(BuyButtonGreen != null)
				{
					if(HardCurrencyIcon != null)
					{
						HardCurrencyIcon.SetActive(true);
					}
					
					BuyButtonGreen.SetActive(true);
				}
				if(BuyButtonBlue != null)
				{
					BuyButtonBlue.SetActive(false);
				}
			}
        }
        else
        {
            // Open mode shows the blue button with both currency icons hidden, because the label
            // reads as an action rather than a price.
            if (price != null)
            {
                price.text = Strings.GetString("Open");
            }

            if (labelDescription != null)
            {
                labelDescription.text = string.Format(Strings.GetString("{0} Owned"), ownedAmount);
            }

            if (BuyButtonBlue != null)
            {
                if (SoftCurrencyIcon != null)
                    SoftCurrencyIcon.SetActive(false);
                BuyButtonBlue.SetActive(true);
            }
            if (BuyButtonGreen != null)
            {
                if (HardCurrencyIcon != null)
                    HardCurrencyIcon.SetActive(false);
                BuyButtonGreen.SetActive(false);
            }
        }

        if (labelSlot != null)
		{
            labelSlot.text = dp.Abbreviation.ToString();
		}
    }

    public void ClickAction()
    {
        if (buyMode)
        {
            OnDraftPickBuy(_dp);
            // The callback runs after the check and its popup whatever the check returned.
            if(_buyAction!=null)
            {
                _buyAction.Invoke(_dp);
            }
        }
        else
        {
            // Open mode runs the same availability check and popup as buy mode; only the callback
            // invoked afterwards differs.
            OnDraftPickOpen(_dp);
            if(_openAction!=null)
            {
                _openAction.Invoke(_dp);
            }
        }
    }

    public void InfoAction()
    {
        OnDraftPickInfo(_dp);
        if(_infoAction!=null)
        {
            _infoAction.Invoke(_dp);
        }
    }

    /// <summary>
    /// Info passes true to the availability check and false to the popup, the reverse of buy and
    /// open.
    /// </summary>
    private void OnDraftPickInfo(DraftPick dp)
    {        
        // Check if player is available for acquisition from the pack
        if(AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp, 1, true))
        {
            ShellManager.Instance.ShowDraftPickPopup(dp, false);
        }
        else
        {
            ShellManager.Instance.ShowNoPlayersAvailablePopup(false);
        }
    }

    private void OnDraftPickBuy(DraftPick dp)
    {
        // Check if player is available for acquisition from the pack
        if(AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp, 1, false))
        {
            ShellManager.Instance.ShowDraftPickPopup(dp, true);
        }
        else
        {
            ShellManager.Instance.ShowNoPlayersAvailablePopup(false);
        }
    }

    private void OnDraftPickOpen(DraftPick dp)
    {
        // Check if player is available for acquisition from the pack
		if(AppManager.Instance.StoreManager.IsPlayersAvailableForDraftPick(dp, 1, false))
		{
			ShellManager.Instance.ShowDraftPickPopup(dp, true);
		}
		else
        {
            ShellManager.Instance.ShowNoPlayersAvailablePopup(false);
		}
    }
}
