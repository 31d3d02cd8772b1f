/*
 * Shows one draft pick as a list row that either sells it or opens it, depending on whether the
 * user owns any. Set must run first: it chooses the mode from the owned count, totals the pick's
 * soft and hard prices, fills the labels and stores two caller actions. ClickAction later calls
 * the buy action in buy mode, or the open action otherwise.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DraftPickItem : MonoBehaviour
{
    #region Public Properties
    public UILabel name;
    public UILabel price;
    public UILabel priceUnits;
    #endregion Public Properties

    #region Private Properties
    DraftPick _dp = null;
    TransactionDefinition _draftPickTransactionDef = null;
    PriceObjectCurrency[] _draftPickCurrencyObjs = null;
    int _draftPickHardCost = 0;
    int _draftPickSoftCost = 0;
    System.Action<DraftPick> _buyAction = null;
    System.Action<DraftPick> _openAction = null;

    bool buyMode = false;
    #endregion Private Properties

    /// <summary>
    /// An owned count of zero means buy mode. The hard price is shown if it is above zero, else the
    /// soft price, with the currency type name as units; e.g. hard 0 and soft 500 shows "500" and
    /// "SOFT". If both are zero, the price labels keep their old text.
    /// </summary>
    public void Set(DraftPick dp, System.Action<DraftPick> buyAction, System.Action<DraftPick> openAction)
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

        _buyAction = buyAction;
        _openAction = openAction;



        if (name != null)
        {
            name.text = Strings.GetString(dp.Name);
        }

        if (buyMode)
        {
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

            if (priceUnits != null)
            {
                if (_draftPickHardCost > 0)
                {
                    priceUnits.text = ECurrencyType.HARD.ToString();
                }
                else if (_draftPickSoftCost > 0)
                {
                    priceUnits.text = ECurrencyType.SOFT.ToString();
                }
            }
        }
        else
        {
            if (price != null)
            {
                // An owned row shows the count in place of a price.
                price.text = availableAmount.ToString();
            }

            if (priceUnits != null)
            {
                priceUnits.text = Strings.GetString("Owned");
            }
        }
    }

    /// <summary>
    /// Either action may be null, in which case the click does nothing.
    /// </summary>
    public void ClickAction()
    {
        if (buyMode)
        {
            if (_buyAction != null)
            {
                _buyAction(_dp);
            }
        }
        else
        {
            if (_openAction != null)
            {
                _openAction(_dp);
            }
        }


    }
}
