/*
 * Tells the player which currencies they lack and routes them to the matching purchase store. Set
 * takes the list of lacking currencies and shows the icon for each one present. For each lacking
 * currency it binds that currency's store opener into its own delegate and into the shared
 * _buyAction. The buy handlers then invoke the bound delegate, play a sound and close.
 */
using System;
using System.Linq;
using UnityEngine;

public class DialogNotEnoughCurrency : UIDialog
{
    public UILabel titleLabel;
    public UILabel textLabel;
    public GameObject hardCurrencyIcon;
    public GameObject softCurrencyIcon;

    /// <summary>
    /// Holds the store opener of the last lacking currency set up; Set configures hard before soft,
    /// so when both are lacking this ends up as the soft store.
    /// </summary>
    private Action<bool> _buyAction;
    private Action<bool> _buyHardCurrency;
    private Action<bool> _buySoftCurrency;

    private ECurrencyType[] _failedCurrencies;

    private string _title;
    private string _textInfo;

    public void Set(ECurrencyType[] failedCurrencies)
    {
        _failedCurrencies = failedCurrencies;

        _title = Zenmetor.Localization.Strings.GetString("INSUFFICIENT FUNDS");
        _textInfo = Zenmetor.Localization.Strings.GetString("You Need More");

        if (titleLabel != null)
        {
            titleLabel.text = _title;
        }

        if (textLabel != null)
        {
            textLabel.text = _textInfo;
        }

        this.SetupCurrencyButton(ShowStoreHard, hardCurrencyIcon, ECurrencyType.HARD);
        this.SetupCurrencyButton(ShowStoreSoft, softCurrencyIcon, ECurrencyType.SOFT);
    }

    public void BuyAction()
    {
        // Passes true to whichever store opener was bound last, then plays the hit sound and
        // closes.
        if (_buyAction != null)
            _buyAction(true);

        AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);

        Close();
    }

    private void ShowStoreHard(bool success)
    {
        ShellManager.Instance.ShowPurchaseCurrencyDialog(
            EDialogPurchaseCurrencyMode.HardCurrencyMode, null);
    }

    private void ShowStoreSoft(bool success)
    {
        ShellManager.Instance.ShowPurchaseCurrencyDialog(
            EDialogPurchaseCurrencyMode.SoftCurrencyMode, null);
    }

    private void SetupCurrencyButton(Action<bool> buyFunction, GameObject icon, ECurrencyType currencyType)
    {
        // A currency whose icon is not assigned is skipped entirely, so its delegate keeps
        // whatever it held before.
        if (icon != null)
        {
            // Without a list, no icon is toggled and no delegate is changed, so the buy handlers
            // fall through to the sound and close.
            if (_failedCurrencies == null)
            {
                return;
            }

            // Example: for [HARD], the hard icon is shown and both _buyAction and _buyHardCurrency
            // point to ShowStoreHard, while the soft pass hides its icon and clears
            // _buySoftCurrency.
            if (_failedCurrencies.Contains<ECurrencyType>(currencyType))
            {
                icon.SetActive(true);

                switch (currencyType)
                {
                    case ECurrencyType.HARD:

                        _buyAction =
                            _buyHardCurrency = buyFunction;
                        break;

                    case ECurrencyType.SOFT:

                        _buyAction =
                            _buySoftCurrency = buyFunction;
                        break;
                }
            }
            else
            {
                // A currency that is not lacking clears only its own specific delegate.
                if (currencyType == ECurrencyType.HARD)
                    _buyHardCurrency = null;
                else if (currencyType == ECurrencyType.SOFT)
                    _buySoftCurrency = null;
                icon.SetActive(false);
            }
        }
    }

    public void BuyHardCurrencyAction()
    {
        // Opens the hard store only if hard was among the lacking currencies when Set last ran;
        // otherwise it just plays the sound and closes.
        if (_buyHardCurrency != null)
        {
            _buyHardCurrency(true);
        }

        AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
        Close();
    }

    public void BuySoftCurrencyAction()
    {
        if (_buySoftCurrency != null)
        {
            _buySoftCurrency(true);
        }

        AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
        Close();
    }

    public void CancelAction()
    {
        // Closes with the slide sound and opens no store.
        AppManager.Instance.GameSoundManager.PlayUISlide();
        Close();
    }
}
