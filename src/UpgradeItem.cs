/*
 * Displays one upgrade category. Set stores the category and calls UpdateItem, which reads the
 * upgrade definition from configuration and the owned level from user data. From these it fills
 * the name, description, current and next improvement, level text, buy buttons priced for the next
 * level, a three-part level bar and the category's icon. The buy methods start a purchase through
 * StorageManager with OnPurchaseFinished as the callback; on success that reruns UpdateItem and
 * opens the purchased dialog. The category is the only state kept between calls.
 */
using UnityEngine;

public class UpgradeItem : MonoBehaviour
{
    public UILabel UpgradeName;
    public UILabel Description;
    public UILabel CurrentPercentageImprovementLabel;
    public UILabel NextPercentageImprovementLabel;
    public GameObject NextArrowIcon;
    public UILabel EffectLabel;
    public UILabel Level;
    
    public UILabel HardCurrencyPrice;
    public UILabel SoftCurrencyPrice;
    
    public GameObject HardCurrencyBuyButton;
    public GameObject SoftCurrencyBuyButton;

    // To modify our level bar
    public GameObject ForegroundBar;        // We've earned so far
    /// <summary>
    /// Segment for the one level that would be bought next, placed right after the earned part.
    /// </summary>
    public GameObject NextLevelBar;         // The extra next level
    public GameObject BackgroundBar;        // The holders

    public GameObject IconBaseCoach;
    public GameObject IconCatcherArm;
    public GameObject IconHittingCoach;
    public GameObject IconPitchingCoach;
    public GameObject IconInfieldHands;
    public GameObject IconOutfieldHands;
    public GameObject IconOutfieldArms;
    public GameObject IconPitchCalling;
    public GameObject IconTrainer;
    
    /// <summary>
    /// Set by Set and read by UpdateItem and by the purchase request.
    /// </summary>
    private EUpgradeCategory category;

    void Awake()
    {
    }

    public void Set(EUpgradeCategory category)
    {
        this.category = category;
        
        // Get the category data
        UpdateItem();
    }

    public void UpdateItem()
    {
        // Definitions
        Upgrade ourUpgrade      = AppManager.Instance.StorageManager.Configuration.Upgrades.GetByCategory(category);
        UpgradesOwned userUpgradeData  = AppManager.Instance.StorageManager.UserData.UpgradesOwned;

        // Title
        if (UpgradeName != null)
        {
            UpgradeName.text = Zenmetor.Localization.Strings.GetString(ourUpgrade.Name).ToUpper();
        }

        // Description
        if (Description != null)
        {
            Description.text = Zenmetor.Localization.Strings.GetString(ourUpgrade.Description);
        }

        // Current Improvement
        int currentUpgradeLevel = userUpgradeData.GetUpgradeLevel(category);
        // Improvement grows linearly with level; for example, level 3 at 2.5 per level gives
        // +7.5%, and the next level shows +10.0% with the one-decimal format.
        float currentPercentageImprovement = currentUpgradeLevel * ourUpgrade.PctImprovementPerLevel;
        float nextLevelImprovement = currentPercentageImprovement + ourUpgrade.PctImprovementPerLevel;

        if (CurrentPercentageImprovementLabel != null)
        {
            CurrentPercentageImprovementLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("+{0:0.0}%"), currentPercentageImprovement);
        }

        // Additional only if we're not max level
        if (currentUpgradeLevel < AppManager.Instance.StorageManager.Configuration.UpgradeCosts.GetMaxLevel())
        {
            // The maximum comes from the upgrade cost table. At the maximum, the arrow is hidden
            // and the next-improvement label's object is deactivated.
            if (NextArrowIcon != null)
            {
                NextArrowIcon.SetActive(true);
            }

            if (NextPercentageImprovementLabel != null)
            {
                NextPercentageImprovementLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("+{0:0.0}%"), nextLevelImprovement);
            }
        }
        else
        {
            if (NextArrowIcon != null)
            {
                NextArrowIcon.SetActive(false);
            }

            if (NextPercentageImprovementLabel != null)
            {
                NextPercentageImprovementLabel.gameObject.SetActive(false);
            }
        }

        // Improvement String
        if (EffectLabel != null)
        {
            EffectLabel.text = Zenmetor.Localization.Strings.GetString(ourUpgrade.ImprovementDescription);
        }

        // Level
        if (Level != null && userUpgradeData != null)
        {
            // The level is shown over a fixed 9, the same divisor the level bar uses below.
            Level.text = string.Format(Zenmetor.Localization.Strings.GetString("{0}/9"), userUpgradeData.GetUpgradeLevel(category).ToString());
        }

        // Buy buttons & final cost, based on NEXT upgrade level
        int currentLevel = userUpgradeData.GetUpgradeLevel(category);
        int nextLevel = currentLevel + 1;
        int maxLevel = AppManager.Instance.StorageManager.Configuration.UpgradeCosts.GetMaxLevel();

        // The same maximum test as above, expressed on the next level; for example, max 9 and
        // current 9 give next 10, so both buy buttons hide.
        if (nextLevel > maxLevel)
        {
            if (HardCurrencyBuyButton != null) { HardCurrencyBuyButton.SetActive(false); }
            if (SoftCurrencyBuyButton != null) { SoftCurrencyBuyButton.SetActive(false); }

            // Set the bar to full
            if (BackgroundBar != null)
            {
                // At the maximum, the background and next-level bars hide and the foreground takes
                // the background's scale, so it looks full.
                BackgroundBar.SetActive(false);
                if (NextLevelBar != null) { NextLevelBar.SetActive(false); }
                if (ForegroundBar != null) 
                { 
                    ForegroundBar.transform.localScale = BackgroundBar.transform.localScale;
                    ForegroundBar.SetActive(true); 
                }
            }
        }
        else
        {
            // Prices come from the cost entry for the level being bought, not for the current one;
            // a price of zero hides that currency's button.
            UpgradeCost cost = AppManager.Instance.StorageManager.Configuration.UpgradeCosts.GetByLevel(nextLevel);

            if (cost.GetHardCurrencyPriceForUser() > 0)
            {
                HardCurrencyBuyButton.SetActive(true);
                HardCurrencyPrice.text = cost.GetHardCurrencyPriceForUser().ToString();
            }
            else
            {
                HardCurrencyBuyButton.SetActive(false);
            }

            if (cost.SoftCurrencyPrice > 0)
            {
                SoftCurrencyBuyButton.SetActive(true);
                SoftCurrencyPrice.text = cost.SoftCurrencyPrice.ToString();
            } 
            else
            {
                SoftCurrencyBuyButton.SetActive(false);
            }

            // Setup the level bar
            if (BackgroundBar != null)
            {
                BackgroundBar.SetActive(true);

                Vector3 backgroundPosition = BackgroundBar.transform.localPosition;
                Vector3 backgroundScale = BackgroundBar.transform.localScale;

                Vector3 newLocalScale = new Vector3();
                if (ForegroundBar != null)
                {
                    // The earned width is level/9 of the background; for example, level 3 on a
                    // background x scale of 270 gives 90.
                    newLocalScale.x = currentLevel / 9f * backgroundScale.x;
                    newLocalScale.y = backgroundScale.y;
                    newLocalScale.z = backgroundScale.z;
                    ForegroundBar.transform.localScale = newLocalScale;
                    ForegroundBar.SetActive(true);
                }

                if (NextLevelBar != null)
                {
                    Vector3 newLocalPosition = backgroundPosition;
                    // The next-level segment starts where the earned part ends and is one ninth
                    // wide; in the example, it starts 90 past the background's x and is 30 wide.
                    // Its y and z are copied from the background only when ForegroundBar is set.
                    newLocalPosition.x += newLocalScale.x;
                    NextLevelBar.transform.localPosition = newLocalPosition;                

                    newLocalScale.x = 1f/9f * backgroundScale.x;
                    NextLevelBar.transform.localScale = newLocalScale;
                    NextLevelBar.SetActive(true);
                }
            }
        }

        // Icons
        if (IconBaseCoach != null) { IconBaseCoach.SetActive(false); }
        // All icons are cleared first, so a category with no case below shows none.
        if (IconCatcherArm != null) { IconCatcherArm.SetActive(false); }
        if (IconHittingCoach != null) { IconHittingCoach.SetActive(false); }
        if (IconPitchingCoach != null) { IconPitchingCoach.SetActive(false); }
        if (IconInfieldHands != null) { IconInfieldHands.SetActive(false); }
        if (IconOutfieldHands != null) { IconOutfieldHands.SetActive(false); }
        if (IconOutfieldArms != null) { IconOutfieldArms.SetActive(false); }
        if (IconPitchCalling != null) { IconPitchCalling.SetActive(false); }
        if (IconTrainer != null) { IconTrainer.SetActive(false); }

        switch (category)
        {
            case EUpgradeCategory.PitchingCoach:
                if (IconPitchingCoach != null) { IconPitchingCoach.SetActive(true); }
                break;

            case EUpgradeCategory.HittingCoach:
                if (IconHittingCoach != null) { IconHittingCoach.SetActive(true); }
                break;

            case EUpgradeCategory.BaseCoach:
                if (IconBaseCoach != null) { IconBaseCoach.SetActive(true); }
                break;

            case EUpgradeCategory.Trainer:
                if (IconTrainer != null) { IconTrainer.SetActive(true); }
                break;

            case EUpgradeCategory.PitchCalling:
                if (IconPitchCalling != null) { IconPitchCalling.SetActive(true); }
                break;

            case EUpgradeCategory.CatcherArm:
                if (IconCatcherArm != null) { IconCatcherArm.SetActive(true); }
                break;

            case EUpgradeCategory.InfieldHands:
                if (IconInfieldHands != null) { IconInfieldHands.SetActive(true); }
                break;
            
            case EUpgradeCategory.OutfieldHands:
                if (IconOutfieldHands != null) { IconOutfieldHands.SetActive(true); }
                break;

            case EUpgradeCategory.OutfieldArms:
                if (IconOutfieldArms != null) { IconOutfieldArms.SetActive(true); }
                break;

        }

        // No need to display if we have level 0
        if (userUpgradeData.GetUpgradeLevel(category) == 0)
        {
            // At level 0 the earned bar is hidden, overriding the activation above, which gave it
            // zero width.
            ForegroundBar.SetActive(false);
        }
        else
        {
            ForegroundBar.SetActive(true);
        }
    }

    public void OnPurchaseFinished(bool success)
    {
        // A failed purchase leaves the display unchanged and shows no dialog.
        if (success) {
            UpdateItem();
            ShellManager.Instance.ShowUpgradePurchasedDialog(category);
        }
    }

    public void BuyWithSoftCurrency()
    {
        BuyAction(ECurrencyType.SOFT);
    }

    public void BuyWithHardCurrency()
    {
        BuyAction(ECurrencyType.HARD);
    }

    private void BuyAction(ECurrencyType type)
    {
        // Both buy methods end up here; the storage manager reports the result through
        // OnPurchaseFinished.
        AppManager.Instance.StorageManager.PurchaseUpgrade(category, type, OnPurchaseFinished);
    }

}
