/*
 * Holds one user's saved progress in a tiered spending event as XML attributes, and runs the
 * asynchronous flow that collects the next unclaimed tier reward. CollectRewards clears the
 * per-run fields, counts the attempt and saves it. OnUserTriedToCollectRewardSaved then awards the
 * next tier's rewards, OnTieredSpenderRewardsCollected advances the collected tier, and a final
 * save hands the outcome to the caller's callback. Each failed step offers a network retry that
 * re-enters that same step. When the last tier is collected, spending above the final tier's
 * threshold carries into a fresh cycle of tiers.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using zenmetor.Telbeto;

[System.Serializable]
[XmlTypeAttribute("UserTieredSpendingEventData")]
public class UserTieredSpendingEventData : Serializable<UserTieredSpendingEventData>
{
    [XmlAttributeAttribute("EventID")]
    public string EventID { get; set; }
    
    [XmlAttributeAttribute("Active")]
    public bool Active { get; set; }
    
    [XmlAttributeAttribute("Complete")]
    public bool Complete { get; set; }

    [XmlAttributeAttribute("CurrencySpent")]
    public int CurrencySpent { get; set; }

    /// <summary>
    /// Tier indices start at 0, and -1 means no tier, as set by the max-tier reset.
    /// </summary>
    [XmlAttributeAttribute("iHighestThresholdUnlocked")]
    public int iHighestThresholdUnlocked { get; set; }

    [XmlAttributeAttribute("iHighestThresholdCollected")]
    public int iHighestThresholdCollected { get; set; }

    [XmlAttributeAttribute("UserAlertedThatEventHasBegun")]
    public bool UserAlertedThatEventHasBegun { get; set; }

    [XmlAttributeAttribute("UserAlertedThatEventAlmostComplete")]
    public bool UserAlertedThatEventAlmostComplete { get; set; }

    [XmlAttributeAttribute("UserAlertedThatEventComplete")]
    public bool UserAlertedThatEventComplete = false;

    [XmlAttributeAttribute("iTimesUserTriedToCollectReward")]
    public int iTimesUserTriedToCollectReward { get; set; }

    /// <summary>
    /// Private, so XmlSerializer leaves it out of the saved data; it lives only for one
    /// CollectRewards run.
    /// </summary>
    private System.Action<bool, RewardData[]> _callback = null;
    private RewardData[] _tieredSpenderRewardsToDisplay = null;
    private bool _awardListOfRewardsSuccess = false;
    /// <summary>
    /// Tier count read when the rewards are fetched; it stays 0 if the event is missing, and the
    /// max-tier check then always passes.
    /// </summary>
    private int maxTiers = 0;

    #region Public Methods

    public void CollectRewards(System.Action<bool, RewardData[]> callbackFunc)
    {
        _tieredSpenderRewardsToDisplay = null;
        _awardListOfRewardsSuccess = false;
        maxTiers = 0;
        _callback = callbackFunc;

        bool bImmediateCallback = false;
        TieredSpenderEvent tieredEvent = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(EventID);
        if (tieredEvent != null)
        {
            // Only a tier that is unlocked but not yet collected starts the flow; otherwise the
            // caller is called back at once with false and null.
            if (iHighestThresholdUnlocked > iHighestThresholdCollected)
            {
                iTimesUserTriedToCollectReward++;

                // The fourth and later attempts without a successful collection set the cheater
                // flag; that save is not waited on, and the flow goes on as if the attempt count
                // had been saved.
                if (iTimesUserTriedToCollectReward > 3)
                {
                    //mark the user as a cheater
                    AppManager.Instance.StorageManager.UserData.MiscUserData.FlaggedAsCheater = true;
                    AppManager.Instance.StorageManager.SaveMiscUserData(null);
                    Debug.Log("USER DETECTED AS CHEATER For multiple TSE Reward Attempts");
                    OnUserTriedToCollectRewardSaved(true);//proceed as if the save succeeded
                }
                else
                {
                    SaveTimesUserTriedToCollectReward();
                }
            }
            else
            {
                bImmediateCallback = true;
            }
        }
        else
        {
            bImmediateCallback = true;
        }

        if (bImmediateCallback)
        {
            if (_callback != null)
            {
                _callback(_awardListOfRewardsSuccess, _tieredSpenderRewardsToDisplay);
            }
        }
    }
	
	#endregion

    #region Reward Acquisition Methods

    private void SaveTimesUserTriedToCollectReward()
    {
        AppManager.Instance.StorageManager.SaveUserTieredSpendingData(OnUserTriedToCollectRewardSaved);
    }
    private void ForceOnUserTriedToCollectRewardSaved()
    {
        OnUserTriedToCollectRewardSaved(true);
    }
    private void OnUserTriedToCollectRewardSaved(bool bSuccess)
    {
        if (bSuccess)
        {
            TieredSpenderEvent tieredEvent = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(EventID);
            if (tieredEvent != null)
            {
                maxTiers = tieredEvent.GetTotalTiers();
                // Rewards come from the tier after the last collected one, so with -1 collected
                // this is tier 0.
                _tieredSpenderRewardsToDisplay = tieredEvent.GetRewardsForTier(iHighestThresholdCollected + 1);
                if (_tieredSpenderRewardsToDisplay != null)
                {
                    // The progress popup shown here is hidden only in the final save callback.
                    NetworkPopupsManager.Instance.ShowNetworkProgress();
                    AppManager.Instance.StorageManager.AwardListOfRewards(_tieredSpenderRewardsToDisplay, OnTieredSpenderRewardsCollected);
                }
                else
                {
                    // A tier with no rewards is still marked as collected.
                    OnTieredSpenderRewardsCollected(true);
                }
            }
            else
            {
                OnTieredSpenderRewardsCollected(true);
            }
        }
        else
        {
            NetworkPopupsManager.Instance.ShowNetworkRetry(SaveTimesUserTriedToCollectReward);
        }
    }

    private void OnTieredSpenderRewardsCollected(bool bSuccess)
    {
        _awardListOfRewardsSuccess = bSuccess;
        if(bSuccess)
        {
            iTimesUserTriedToCollectReward = 0;//reset the the count of how many times user tried to collect reward
            iHighestThresholdCollected++;
            // Example: with 5 tiers, collecting tier 4 raises the count to 4, which meets 5 - 1
            // and starts a new cycle.
            if (iHighestThresholdCollected >= maxTiers - 1)
            {
                ResetTieredSpenderDataDueToMaxTierReached();
            }
            SaveUserTieredSpendingDataRewardFlow();
        }
        else
        {
            // The retry repeats the award for the same tier without saving the attempt count
            // again.
            NetworkPopupsManager.Instance.ShowNetworkRetry(ForceOnUserTriedToCollectRewardSaved);
        }
    }
    
    private void SaveUserTieredSpendingDataRewardFlow()
    {
        AppManager.Instance.StorageManager.SaveUserTieredSpendingData(OnUserTieredSpendingDataSaveCompleteCallbackRewardFlow);
    }
    private void OnUserTieredSpendingDataSaveCompleteCallbackRewardFlow(bool bSuccess)
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();
        if (bSuccess)
        {
            if (_callback != null)
            {
                _callback(_awardListOfRewardsSuccess, _tieredSpenderRewardsToDisplay);
            }
        }
        else
        {
            NetworkPopupsManager.Instance.ShowNetworkRetry(SaveUserTieredSpendingDataRewardFlow);
        }
    }

	#endregion

    #region Max Tier overflow Methods

    private void ResetTieredSpenderDataDueToMaxTierReached()
    {
        CurrencySpent = GetOverFlowGoldSpent();
        CalculateHighestThresholdUnlocked();
        // Set only after the overflow is worked out, because GetOverFlowGoldSpent needs the
        // collected index still at the last tier.
        iHighestThresholdCollected = -1;
    }
    /// <summary>
    /// Walks the tiers in order and stops at the first one whose threshold CurrencySpent does not
    /// meet, so only a leading run of met tiers counts; null tiers are skipped rather than ending
    /// the walk.
    /// </summary>
    private void CalculateHighestThresholdUnlocked()
    {
        iHighestThresholdUnlocked = -1;//reset value, then recalculate
        TieredSpenderEvent tieredEvent = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(EventID);
        if (tieredEvent != null)
        {
            TieredSpenderTier tier;
            for (int i = 0; i < tieredEvent.GetTotalTiers(); i++)
            {
                tier = tieredEvent.GetTierByIndex(i);
                if (tier != null)
                {
                    if (tier.HasSpentEnoughGoldForRewards(CurrencySpent))
                    {
                        iHighestThresholdUnlocked = i;
                    }
                    else
                    {
                        break;//dont need to check further tiers
                    }
                }
            }
        }
    }
    private int GetOverFlowGoldSpent()
    {
        int iCurrencySpentOverage = 0;
        int iMaxTier = GetMaxTiers() - 1;
        if (iHighestThresholdCollected >= iMaxTier)//if we've collected the max tier
        {
            TieredSpenderEvent tieredEvent = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(EventID);
            if (tieredEvent != null)
            {
                TieredSpenderTier tier = tieredEvent.GetTierByIndex(iMaxTier);//max tier should be the final one given by iMaxTier = GetMaxTiers() - 1
                if (tier != null)
                {
                    // Example: 1200 spent against a final tier needing 1000 leaves 200 to carry
                    // over; spending below the threshold clamps to 0.
                    iCurrencySpentOverage = CurrencySpent - tier.GoldNeededForReward;
                    if (iCurrencySpentOverage < 0)//if the max tier required a value greater than CurrencySpent there's no overage
                    {
                        iCurrencySpentOverage = 0;
                    }
                }
            }
        }
        return iCurrencySpentOverage;
    }
    private int GetMaxTiers()
    {
        int iTotalTiers = 0;
        TieredSpenderEvent tieredEvent = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(EventID);
        if (tieredEvent != null)
        {
            iTotalTiers = tieredEvent.GetTotalTiers();
        }
        return iTotalTiers;
    }
	
	#endregion
	
	#region Methods

	public bool CanBeDeleted()
    {
        bool bCanBeDeleted = false;
        // Deletable only when the event is complete, every unlocked tier has been collected and
        // the completion alert has been shown.
        if (Complete && iHighestThresholdUnlocked <= iHighestThresholdCollected && UserAlertedThatEventComplete)
        {
            bCanBeDeleted = true;
        }
        return bCanBeDeleted;
    }
    public bool DoesCorrespondingTieredSpenderEventStillExist()
    {
        TieredSpenderEvent tieredEvent = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(EventID);
        return !(tieredEvent == null);
    }
	
	#endregion
}
