/*
 * Offers a prime event energy refill, either bought at the configured price or earned by watching
 * a rewarded video. Init decides what is visible. Purchase and video results come back through
 * callbacks that report analytics or show a confirmation.
 */
using UnityEngine;

public class DialogNotEnoughEnergy : UIDialog
{
    public GameObject NotEnoughRoot;
    public GameObject CVAButton;
    public UILabel PriceLabel;

    public void Init(bool isNotEnough)
    {
        if (NotEnoughRoot != null)
        {
            NotEnoughRoot.SetActive(isNotEnough);
        }
        if (PriceLabel != null)
        {
            PriceLabel.text = AppManager.Instance.StorageManager.Configuration.MiscGameConfig.EnergyRefillPrice.ToString();
        }

        if (CVAButton != null)
        {
            // The video option appears only when a video for energy is available and the energy
            // pool is empty.
            if (AppManager.Instance.IsVideoForItemAvailable(VideoRewardType.Energy) && AppManager.Instance.StorageManager.UserData.EnergyData.IsEmpty())
            {
                CVAButton.SetActive(true);
            }
            else
            {
                CVAButton.SetActive(false);
            }
        }
    }

    private void BuyPressed()
    {
        AppManager.Instance.StorageManager.BuyEnergyRefill(EnergyRefilled);
    }

    public void CVAButtonAction()
    {
        AppManager.Instance.PlayVideoForItem(VideoRewardType.Energy, ShowCVAdsConfirm);
        // The dialog closes right away; the video result arrives later in ShowCVAdsConfirm, which
        // offers the one-energy refill through the confirmation only on success.
        this.Close();
    }

    void ShowCVAdsConfirm(bool bSuccess)
    {
        if (bSuccess)
        {
            ShellManager.Instance.ShowCVAdsConfirm(
                "Unit of Prime Event Energy", AppManager.Instance.StorageManager.UserData.EnergyData.RefillOneEnergy);
        }
    }

    private void EnergyRefilled(bool success)
    {
        // Closes whether or not the purchase succeeded; only a success is reported to analytics,
        // together with the configured price.
        if (success)
        {
            GameAnalytics.ReportPrimeEventEnergyRefillPurchase(AppManager.Instance.StorageManager.UserData.PrimeEventData, AppManager.Instance.StorageManager.Configuration.MiscGameConfig.EnergyRefillPrice);
        }


        Close();
    }
}
