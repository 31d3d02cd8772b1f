/*
 * Builds a scrollable tier list for a tiered spending event from the user's progress and the event
 * configuration, and keeps an optional countdown row current. Init clears the table and adds the
 * timer row and a header whose collect control routes to CollectPressed. It then walks the tiers
 * from the highest index down, and AddTier sorts each one into a locked, current or collected
 * prefab. Only current tiers get the collect callback, and a finished collection shows the awarded
 * rewards and calls Init again to rebuild the list. The rewards field is shared state: Init sets
 * it just before each AddTier, so the prefab choice matches that tier's reward count.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class DialogTieredSpenderInfo : UIDialog
{
    public UIVTable table;
    public GameObject LockedTierPrefab;
    public GameObject PrimeTimerItem;
    /// <summary>
    /// The TwoPrefab variants are chosen when the tier being added has exactly two rewards.
    /// </summary>
    public GameObject LockedTierTwoPrefab;
    public GameObject CurrentTierPrefab;
    public GameObject CurrentTierTwoPrefab;
    public GameObject CollectedTierPrefab;
    public GameObject CollectedTierTwoPrefab;
    public GameObject HeaderItemPrefab;

    /// <summary>
    /// Set by every Init call and read by the tier builders and the collection handlers.
    /// </summary>
    private UserTieredSpendingEventData eventUserData = null;
    private TieredSpenderEvent eventConfData = null;
    /// <summary>
    /// Holds the rewards of the tier about to be added, and the Add*Tier methods read its length to
    /// pick a prefab.
    /// </summary>
    private RewardData[] rewards = null;

    /// <summary>
    /// Stays null when PrimeTimerItem is unassigned, and then UpdateTimerLabel does nothing.
    /// </summary>
    private LeadersItemMinimum TimerLabel = null;
    public void Init(UserTieredSpendingEventData eventUserData)
    {
        this.eventUserData = eventUserData;
        // The configuration is looked up only while the cached one is null, so later calls,
        // including the rebuild after collecting, reuse the first configuration found.
        if (eventUserData != null && eventConfData == null)
        {
            eventConfData = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(eventUserData.EventID);
        }

        // Without both user data and configuration, the table is left as it was.
        if (eventUserData == null || eventConfData == null) return;
        // Clearing first lets Init be called again to rebuild the list without duplicate rows.
        table.Clear();

        if (PrimeTimerItem != null)
        {
            GameObject item = (GameObject)GameObject.Instantiate(PrimeTimerItem);
            TimerLabel = item.GetComponent<LeadersItemMinimum>();
            // The label is filled once here so that it has text before the first Update.
            UpdateTimerLabel();
            table.AddItem(item,null);
        }
        GameObject item2 = (GameObject)GameObject.Instantiate(HeaderItemPrefab);
        table.AddItem(item2, null);
        PrimeProgressRewardsItem pPRItem = item2.GetComponent<PrimeProgressRewardsItem>();
        if (pPRItem != null)
        {
            pPRItem.Set(eventUserData, PrimeProgressRewardsItem.CreationSource.DialogTieredSpenderInfo);
        }
        ShellMenu.SetForwardEventsTarget(item2, table.gameObject);

        // The message name matches the CollectPressed method below, so the header's collect
        // control starts the same collection as a current tier row.
        UIDialog.SetButtonMessageWithParamTarget(pPRItem.CollectRoot, this.gameObject, null, "CollectPressed");

        TieredSpenderTier tTier = null;
        // Tiers are added from the highest index down to zero, so with four tiers the order is 3,
        // 2, 1, 0.
        for (int i = (eventConfData.GetTotalTiers() - 1); i >= 0; i--)
        {
            tTier = eventConfData.GetTierByIndex(i);
            // When a tier lookup returns null, rewards keeps the value from the previous tier for
            // the AddTier call that follows.
            if (tTier != null)
            {
                rewards = tTier.Rewards;
            }
            AddTier(i);
        }
    }

    /// <summary>
    /// Runs every frame so that the countdown text follows the clock.
    /// </summary>
    private void Update()
    {
        UpdateTimerLabel();
    }

    /// <summary>
    /// A tier above the highest unlocked threshold is current only if it matches the tier reached
    /// by the currency spent, and is locked otherwise. An unlocked tier is collected up to the
    /// highest collected threshold and current above it. With unlocked 1, collected 0 and spending
    /// that reaches tier 2 among four tiers, tiers 3, 2, 1 and 0 become locked, current, current
    /// and collected.
    /// </summary>
    void AddTier(int tier)
    {
        if (eventUserData.iHighestThresholdUnlocked < tier)
        {
            if ((tier == eventConfData.GetTierIndexBasedOnSpentCurrency(eventUserData.CurrencySpent)))
            {
                AddCurrentTier(tier);
            }
            else
            {
                AddLockedTier(tier);
            }
        }
        else if (eventUserData.iHighestThresholdCollected >= tier)
        {
            AddCollectedTier(tier);
        }
        else
        {
            AddCurrentTier(tier);
        }
    }
    

    void AddLockedTier(int tier)
    {
        GameObject obj = null;
        // The two-reward variant is used only for exactly two rewards, and any other count takes
        // the standard prefab.
        if (rewards.Length == 2)
        {
            obj = LockedTierTwoPrefab;
        }
        else
        {
            obj = LockedTierPrefab;
        }
        if (obj != null)
        {
            GameObject tierItem = (GameObject)GameObject.Instantiate(obj);
            if (tierItem != null)
            {
                table.AddItem(tierItem, null);
                TieredSpenderTierItem tItem = tierItem.GetComponent<TieredSpenderTierItem>();
                if (tItem != null)
                {
                    // Locked tiers get no collect callback, and neither do collected ones.
                    tItem.Init(this.eventUserData, tier, null);
                }
                ShellMenu.SetForwardEventsTarget(tierItem, table.gameObject);
            }
        }
    }

    void AddCollectedTier(int tier)
    {
        GameObject obj = null;
        if (rewards.Length == 2)
        {
            obj = CollectedTierTwoPrefab;
        }
        else
        {
            obj = CollectedTierPrefab;
        }
        if (obj != null)
        {
            GameObject tierItem = (GameObject)GameObject.Instantiate(obj);
            if (tierItem != null)
            {
                table.AddItem(tierItem, null);
                TieredSpenderTierItem tItem = tierItem.GetComponent<TieredSpenderTierItem>();
                if (tItem != null)
                {
                    tItem.Init(this.eventUserData,tier, null);
                }
                ShellMenu.SetForwardEventsTarget(tierItem, table.gameObject);
            }
        }
    }


    /// <summary>
    /// Counts down to the user's personal end time when this event's ID is the user's personal
    /// event ID, and to the configured end date otherwise.
    /// </summary>
    void UpdateTimerLabel()
    {
        if (TimerLabel != null)
        {
            TimeSpan timeLeft;
            string displayString = string.Empty;
            if (this.eventConfData.ID == AppManager.Instance.StorageManager.UserData.MiscUserData.PersonalTieredSpenderEventID)
            {
                timeLeft =  AppManager.Instance.StorageManager.UserData.MiscUserData.PersonalTieredSpenderEventEndTime - AppManager.Instance.StorageManager.CurrentDateTime();
            }
            else
            {
                timeLeft = this.eventConfData.EventEndDate - AppManager.Instance.StorageManager.CurrentDateTime();
            }

            // A time left of exactly zero counts as finished and shows the completed text.
            if (timeLeft > TimeSpan.Zero)
            {
                displayString = String.Format(Strings.GetString("{0} REMAINING"),StringUtils.GetTimeRemainingLabel(timeLeft));
                TimerLabel.Set(string.Empty, displayString, string.Empty, true);
            }
            else
            {
                displayString = Strings.GetString("COMPLETE");
                TimerLabel.Set(string.Empty, displayString, string.Empty, true);
            }
        }
    }

    void AddCurrentTier(int tier)
    {
        GameObject obj = null;
        if (rewards.Length == 2)
        {
            obj = CurrentTierTwoPrefab;
        }
        else
        {
            obj = CurrentTierPrefab;
        }
        if (obj != null)
        {
            GameObject tierItem = (GameObject)GameObject.Instantiate(obj);
            if(tierItem != null)
            {
                table.AddItem(tierItem, null);
                TieredSpenderTierItem tItem = tierItem.GetComponent<TieredSpenderTierItem>();
                if (tItem != null)
                {
                    // Only current tiers receive CollectPressed, so only they can start a
                    // collection from their row.
                    tItem.Init(this.eventUserData, tier, CollectPressed);
                }
                ShellMenu.SetForwardEventsTarget(tierItem, table.gameObject);
            }
        }
    }

    void CollectPressed()
    {
        // The result is reported through CollectRewardsFinished.
        this.eventUserData.CollectRewards(CollectRewardsFinished);
    }

    /// <summary>
    /// The rewards parameter is the awarded set passed to the rewards dialog, not the field of the
    /// same name. Init runs whether or not collection succeeded, so the list always reflects the
    /// latest user data.
    /// </summary>
    void CollectRewardsFinished(bool success, RewardData[] rewards)
    {
        if (success)
        {
            ShellManager.Instance.ShowDialogGeneralRewardsAcquired(rewards);
            ShellManager.Instance.RefreshMenusAfterRewardAwarded();
        }
        this.Init(this.eventUserData);
    }
}
