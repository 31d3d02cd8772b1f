/*
 * Drives one summary panel for a tiered spending event. Init looks up the event's configuration by
 * the ID in the user's event data and fills the reward slots for the next tier once. After that,
 * Unity's per-frame Update refreshes the active or inactive roots, the time-left text, the tier
 * label, the progress bar, the spent count and the choice between the collect and spend views.
 * Both passes read the same two cached objects, eventUserData and eventConfData, and return early
 * until Init has set both. The tier label and the bar are rewritten only when prevTier or
 * prevProgress shows a change. Collect and info presses both pass the user data to
 * ShellManager.ShowTieredSpenderInfo.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;

public class TieredSpenderItem : MonoBehaviour
{
    public UILabel TimeLeftLabel;

    public UILabel TierLabel;
    public UISprite ProgressSprite;
    /// <summary>
    /// When true, the bar is drawn from GetAbsoluteProgress; when false, it is drawn from the
    /// percent within the next tier.
    /// </summary>
    public bool AbsoluteProgress = false; // Otherwise, do %

    public UILabel TitleLabel;

    public GameObject InactiveEventRoot;
    public UILabel InactiveEventLabel;

    public GameObject ActiveEventRoot;
    public GameObject CollectRoot;
    public GameObject SpendInfoRoot;
    public UILabel SpentCountLabel;
    public RewardItem[] RewardItems;
    public Transform ProgressBarLeft;
    public Transform ProgressBarRight;
    
    // Make this root for a single item pull
    public GameObject SingleRewardPlayerItemRoot;
    public PlayerItem SingleRewardPlayerItem;

    /// <summary>
    /// Small player widget, given to reward slot 0 whenever the tier has more than one reward,
    /// whatever that reward's type.
    /// </summary>
    public GameObject SingleRewardPlayerItemRootSmall;
    public PlayerItem SingleRewardPlayerItemSmall;

    /// <summary>
    /// Set only by Init; while it or eventConfData is null, both update passes log and return.
    /// </summary>
    private UserTieredSpendingEventData eventUserData;
    private TieredSpenderEvent eventConfData;
    private RewardData[] rewards;
    /// <summary>
    /// Keeps the inactive message from being rewritten every frame; once set, it is never cleared.
    /// </summary>
    private bool inactiveEventLabelSet = false;

    /// <summary>
    /// Starting values meant to differ from the first computed tier and progress, so the first
    /// Update writes the tier label and the bar; a first progress of exactly -1 would skip the bar.
    /// </summary>
    private int prevTier = -2;
    private float prevProgress = -1;

    private float ProgressBarWidth
    {
        // Local-space distance between the two end markers. The sprite's x scale is this width
        // times the progress fraction, so markers at -100 and 100 with progress 0.25 give a scale
        // of 50.
        get { return ProgressBarRight.localPosition.x - ProgressBarLeft.localPosition.x; }
    }

    /// <summary>
    /// eventConfData is replaced only when eventUserData is non-null; with null input the old
    /// configuration stays cached, but both passes still return because eventUserData is null.
    /// </summary>
    public void Init(UserTieredSpendingEventData eventUserData)
    {

        this.eventUserData = eventUserData;
        
        // Get the rewards for our next tier
        if (eventUserData != null)
        {
            eventConfData = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(eventUserData.EventID);
        }

        if (eventConfData == null)
        {
            return;
        }

        // Reward slots are built only here, so after a tier is collected they keep showing the old
        // tier until Init runs again.
        UpdateItemLaunch();
    }

    void Update()
    {
        // Runs every frame and logs "NULL" on every frame until Init has set both fields.
        UpdateItemDynamic();
    }

    // Called only on init
    void UpdateItemLaunch()
    {
        if (eventUserData == null || eventConfData == null)
        {
            Debug.Log("NULL");
            return;
        }

        // The tier after the highest one collected; for example, collected 2 gives next tier 3,
        // which the label shows as Tier 4.
        int nextTier = eventUserData.iHighestThresholdCollected + 1;
        
        rewards = eventConfData.GetRewardsForTier(nextTier);

        if (rewards != null)
        {
            // Index of the last reward. Slots up to it are shown and the rest are hidden; with 3
            // rewards and 5 slots, slots 0 to 2 show and slots 3 and 4 hide.
            int rewardIndex = rewards.Length - 1;

            for (int c = 0; c < RewardItems.Length; ++c)
            {
                RewardItem item = RewardItems[c];

                if (c <= rewardIndex)
                {
                    // A lone player reward takes the large player widget. With several rewards,
                    // only slot 0 is rewired, to the small widget; other slots keep whatever
                    // FreeAgent references they already had.
                    if (rewardIndex == 0 && rewards[c].IsPlayer)
                    {
                        item.FreeAgentRoot = SingleRewardPlayerItemRoot;
                        item.FreeAgent = SingleRewardPlayerItem;

                    }
                    else if (rewardIndex > 0 && c == 0)
                    {
                        item.FreeAgentRoot = SingleRewardPlayerItemRootSmall;
                        item.FreeAgent = SingleRewardPlayerItemSmall;
                    }

                    item.Set(rewards[c]);
                    item.gameObject.SetActive(true);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }    
        }
    }

    // Called frequently in Update
    void UpdateItemDynamic()
    {
        if (eventUserData == null || eventConfData == null)
        {
            Debug.Log("NULL");
            return;
        }

        int nextTier = eventUserData.iHighestThresholdCollected + 1;

        if (eventUserData.Active)
        {
            // Each root is null-checked, so a prefab may leave out either one.
            if (InactiveEventRoot != null) { InactiveEventRoot.SetActive(false); }
            if (ActiveEventRoot != null) { ActiveEventRoot.SetActive(true); }
        }
        else
        {
            if (InactiveEventRoot != null) 
            { 
                InactiveEventRoot.SetActive(true); 

                if (InactiveEventLabel != null && !inactiveEventLabelSet)
                {
                    InactiveEventLabel.text = Strings.GetString("Spend Gold during the Event to Earn Great Rewards...");
                    inactiveEventLabelSet = true;
                }
            }
            if (ActiveEventRoot != null) { ActiveEventRoot.SetActive(false); }
        }

        if (TimeLeftLabel != null)
        {
            TimeSpan timeLeft;

            // Check to see if we're the personal-assigned tier sale event.
            if (eventConfData.ID == AppManager.Instance.StorageManager.UserData.MiscUserData.PersonalTieredSpenderEventID)
            {
                timeLeft = AppManager.Instance.StorageManager.UserData.MiscUserData.PersonalTieredSpenderEventEndTime - AppManager.Instance.StorageManager.CurrentDateTime();
            }
            else
            {
                timeLeft = eventConfData.EventEndDate - AppManager.Instance.StorageManager.CurrentDateTime();
            }

            // Zero or negative time left shows COMPLETE instead of a countdown.
            if (timeLeft > TimeSpan.Zero)
            {
                TimeLeftLabel.text = string.Format(Strings.GetString("{0} REMAINING"), StringUtils.GetTimeRemainingLabel(timeLeft));
            }
            else
            {
                TimeLeftLabel.text = Strings.GetString("COMPLETE");
            }
            
        }

        if (TitleLabel != null)
        {
            TitleLabel.text = Strings.GetString("FAN REWARDS");
        }

        if (TierLabel != null && prevTier != nextTier)
        {
            // Tier indices are shown one-based, and negative indices are clamped to Tier 1: next
            // tier 0 or -1 shows Tier 1, and next tier 2 shows Tier 3.
            if (nextTier <= 0)
            {
                TierLabel.text = string.Format(Strings.GetString("Tier {0}"), 1);
            }
            else
            {
                TierLabel.text = string.Format(Strings.GetString("Tier {0}"), nextTier + 1);
            }
            
            prevTier = nextTier;
        }

        // Change detection always uses the per-tier percent, even when AbsoluteProgress picks a
        // different value to draw, so the bar is redrawn only when the per-tier percent changes.
        float percentTotalProgress = eventConfData.GetPercentProgressForTier(nextTier, eventUserData.CurrencySpent);
        if (ProgressSprite != null && prevProgress != percentTotalProgress)
        {
            float percent = 0f;
            if (AbsoluteProgress)
            {
                percent = eventConfData.GetAbsoluteProgress(eventUserData.CurrencySpent, nextTier);
            }
            else
            {
                percent = eventConfData.GetPercentProgressForTier(nextTier, eventUserData.CurrencySpent);
            }

            SetProgressBarGraphic(percent);
            prevProgress = percentTotalProgress;
        }

        TieredSpenderTier tierData = null;
        // A negative next tier falls back to tier 0's gold threshold for the spent text.
        if (nextTier < 0)
        {
            tierData = eventConfData.GetTierByIndex(0);
        }
        else
        {
            tierData = eventConfData.GetTierByIndex(nextTier);
        }

        if (SpentCountLabel != null && tierData != null)
        {
            SpentCountLabel.text = string.Format(Strings.GetString("{0} / {1} Spent"), eventUserData.CurrencySpent, tierData.GoldNeededForReward); 
        }

        // IF our current is still a collectable and not yet complete, bring on the visual info
        if (nextTier <= eventUserData.iHighestThresholdUnlocked)
        {
            // The collect view shows while the next tier is unlocked but not collected; for
            // example, collected 1 and unlocked 3 give next tier 2, which is at most 3, so the
            // collect view shows.
            if (CollectRoot != null) { CollectRoot.SetActive(true); }
            if (SpendInfoRoot != null) { SpendInfoRoot.SetActive(false); }
        }
        else
        {
            if (CollectRoot != null) { CollectRoot.SetActive(false); }
            if (SpendInfoRoot != null) { SpendInfoRoot.SetActive(true); }
        }
    }

    private void SetProgressBarGraphic(float currentPercent)
    {
        if (ProgressSprite != null)
        {
            // Activates the sprite for non-negative progress when it is hidden, and deactivates it
            // for progress at or below zero when it is shown; the scale is then set either way.
            if (!ProgressSprite.gameObject.activeSelf && currentPercent >= 0f)
            {
                ProgressSprite.gameObject.SetActive(true);
            }
            else if (ProgressSprite.gameObject.activeSelf && currentPercent <= 0f)
            {
                ProgressSprite.gameObject.SetActive(false);
            }

            Vector3 newScale = ProgressSprite.transform.localScale;
            newScale.x = ProgressBarWidth * currentPercent;
            ProgressSprite.transform.localScale = newScale;
        }
    }
    
    /// <summary>
    /// This handler and InfoPressed do the same thing: each passes the cached user data to the
    /// shell's tiered-spender info screen.
    /// </summary>
    void CollectPressed()
    {
        ShellManager.Instance.ShowTieredSpenderInfo(eventUserData);
    }

    void InfoPressed()
    {
        ShellManager.Instance.ShowTieredSpenderInfo(eventUserData);
    }

}
