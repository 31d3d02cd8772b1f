/*
 * Presents a restart prompt during a tournament game, with a price in either hard or soft currency
 * and an optional watch-a-video choice. Setup fills the texts, shows the price only on the label
 * for the chosen currency, and stores three callbacks. The button handlers later run these before
 * closing. The video path closes the dialog and hands its callback to a confirmation only after
 * playback reports success.
 */
using System;
using UnityEngine;

public class DialogTournamentRestartInGame : UIDialog
{
    public UILabel titleTextLabel;
    public UILabel promptTextLabel;
    public UILabel declineTextLabel;
    public GameObject hardCurrencyButton;
    public GameObject softCurrencyButton;
    public GameObject CVAButton;
    public UILabel priceHCLabel;
    public UILabel priceSCLabel;


    private Action restartGameAction;
    private Action CVAAction;
    private Action dontRestartGameAction;

    public void Setup(string titleText, string promptText, string declineText, int price, bool bHardCurrency, Action _restartGameAction, Action _dontRestartGameAction, Action _CVAGameAction)
    {
        if (titleTextLabel != null)
        {
            titleTextLabel.text = titleText;
        }
        if (promptTextLabel != null)
        {
            promptTextLabel.text = promptText;
        }
        if (declineTextLabel != null)
        {
            declineTextLabel.text = declineText;
        }
        // The price goes to exactly one of the two labels and the other is emptied, so a price of
        // 50 in soft currency shows 50 on the soft label and nothing on the hard one.
        if (priceHCLabel != null)
        {
            if (bHardCurrency == true)
            {
                priceHCLabel.text = price.ToString();
            }
            else
            {
                priceHCLabel.text = string.Empty;
            }
        }
        if (priceSCLabel != null)
        {
            if (bHardCurrency == false)
            {
                priceSCLabel.text = price.ToString();
            }
            else
            {
                priceSCLabel.text = string.Empty;
            }
        }
        if (hardCurrencyButton != null)
        {
            hardCurrencyButton.SetActive(bHardCurrency);
        }
        if (softCurrencyButton != null)
        {
            softCurrencyButton.SetActive(!bHardCurrency);
        }

        if (CVAButton != null)
        {
            // The video button appears only for soft-currency prices, and only when a tournament
            // video is available.
            if (AppManager.Instance.IsVideoForItemAvailable(VideoRewardType.Tournament) && bHardCurrency == false)
            {
                CVAButton.SetActive(true);
            }
            else
            {
                CVAButton.SetActive(false);
            }
        }
        restartGameAction = _restartGameAction;
        dontRestartGameAction = _dontRestartGameAction;
        CVAAction = _CVAGameAction;
    }

    public void RestartGameAction()
    {
        if (restartGameAction != null)
        {
            restartGameAction();
        }
        Close();
    }

    public void CVAButtonAction()
    {
        AppManager.Instance.PlayVideoForItem(VideoRewardType.Tournament, ShowCVAdsConfirm);
    }

    /// <summary>
    /// When playback reports failure, the dialog stays open. On success it closes before the
    /// confirmation, which receives the stored video callback.
    /// </summary>
    void ShowCVAdsConfirm(bool bSuccess)
    {
        if (bSuccess)
        {
            Close();
            HUDController.Instance.ShowCVAdsConfirm("Tournament Restart", CVAAction);
        }
    }


    public void DontRestartGameAction()
    {
        if (dontRestartGameAction != null)
        {
            dontRestartGameAction();
        }
        Close();
    }
}
