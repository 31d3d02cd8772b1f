/*
 * Dialog shown after an achievement reward is collected. Set fills the localized title and the
 * quantity, shows the hard or soft currency icon according to bHardCurrency, and activates medal
 * icons cumulatively from the star count. OKAction reports true to the stored callback, plays the
 * UI slide sound and closes.
 */
using UnityEngine;

public class DialogAchievementRewardCollected : UIDialog
{
    public UILabel rewardTitle = null;
    public UILabel rewardQuantity = null;

    public GameObject HardCurrencyIcon = null;
    public GameObject SoftCurrencyIcon = null;

    public GameObject BronzeIcon = null;
    public GameObject SilverIcon = null;
    public GameObject GoldIcon = null;

    System.Action<bool> _okAction = null;

    public void Set(int iQuantity, bool bHardCurrency, int iStarsToShowInDialog,
        System.Action<bool> okAction)
    {
        if (rewardTitle != null)
        {
            rewardTitle.text = Zenmetor.Localization.Strings.GetString("REWARD COLLECTED!");
        }

        if (rewardQuantity != null)
        {
            rewardQuantity.text = iQuantity.ToString();
        }

        if (HardCurrencyIcon != null)
        {
            HardCurrencyIcon.SetActive(bHardCurrency);
        }

        if (SoftCurrencyIcon != null)
        {
            SoftCurrencyIcon.SetActive(!bHardCurrency);
        }

        // Medals light cumulatively: a star count of 2 shows bronze and silver but not gold, and 0
        // or less shows none.
        if (BronzeIcon != null)
        {
            BronzeIcon.SetActive(iStarsToShowInDialog >= 1);
        }

        if (SilverIcon != null)
        {
            SilverIcon.SetActive(iStarsToShowInDialog >= 2);
        }

        if (GoldIcon != null)
        {
            GoldIcon.SetActive(iStarsToShowInDialog >= 3);
        }

        _okAction = okAction;
    }

    public void OKAction()
    {
        if (_okAction != null)
        {
            // The callback always receives true, and the sound and Close() follow even when no
            // callback is set.
            _okAction(true);
        }

        AppManager.Instance.GameSoundManager.PlayUISlide();
        Close();
    }
}
