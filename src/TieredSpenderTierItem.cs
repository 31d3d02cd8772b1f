/*
 * Renders one tier row of a tiered spending event. Init takes the user's event data, a tier index
 * and an optional callback. It resolves the event configuration on first use, then fills the
 * reward slots, tier name, gold price, progress bar and spent text, and chooses between the
 * collect and progress roots. There is no Update, so the row shows the data only as of the last
 * Init. A collect press forwards to the callback stored by Init.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;

public class TieredSpenderTierItem : MonoBehaviour
{
    public GameObject CollectRoot;
    public GameObject ProgressRoot;

    public UILabel TierNameLabel;
    public UILabel PriceLabel;
    public UISprite ProgressSprite;
    public bool AbsoluteProgress = false; // Otherwise, do %
    public UILabel ProgressLabel;

    public Transform ProgressBarLeft;
    public Transform ProgressBarRight;

    public RewardItem[] RewardItems;
    public GameObject SingleRewardPlayerItemRoot;
    public PlayerItem SingleRewardPlayerItem;
    public GameObject SingleRewardPlayerItemRootSmall;
    public PlayerItem SingleRewardPlayerItemSmall;

    private TieredSpenderEvent eventConfData;
    private RewardData[] rewards;

    /// <summary>
    /// May be null, for example when the overall list builds rows; CollectPressed then does
    /// nothing.
    /// </summary>
    private Action collectPressedEvent;

    private float ProgressBarWidth
    {
        get { return ProgressBarRight.localPosition.x - ProgressBarLeft.localPosition.x; }
    }

    public void Init(UserTieredSpendingEventData eventUserData, int tier, Action collectPressed)
    {
        collectPressedEvent = collectPressed;

        // Get the rewards for our next tier
        if (eventConfData == null && eventUserData != null)
        {
            // The configuration is fetched only while none is cached, so later Init calls reuse
            // the first event's configuration even if they pass data with another event ID.
            eventConfData = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(eventUserData.EventID);
        }

        if (eventUserData == null || eventConfData == null)
        {
            return;
        }

        // Rewards for this row's own tier, not for the user's next tier as in the summary panel.
        rewards = eventConfData.GetRewardsForTier(tier);
        BuildRewardUI();

        if (TierNameLabel != null)
        {
            TierNameLabel.text = string.Format(Strings.GetString("Tier {0}"), tier+1);
        }

        if (PriceLabel != null)
        {
            // The price shown is this tier's gold threshold.
            PriceLabel.text = eventConfData.GetTierByIndex(tier).GoldNeededForReward.ToString();
        }

        if (ProgressSprite != null)
        { 
            float percent = 0f;
            if (AbsoluteProgress)
            {
                percent = eventConfData.GetAbsoluteProgress(eventUserData.CurrencySpent, tier);
            }
            else
            {
                percent = eventConfData.GetPercentProgressForTier(tier, eventUserData.CurrencySpent);
            }

            SetProgressBarGraphic(percent);
        }

        if (ProgressLabel != null)
        {
            ProgressLabel.text = string.Format(Strings.GetString("{0} / {1} Spent"), eventUserData.CurrencySpent, eventConfData.GetTierByIndex(tier).GoldNeededForReward);
        }

        // Show the collect button only for the next collectable tier
        int nextTier = eventUserData.iHighestThresholdCollected + 1;
        // Collect shows only on the row that is exactly the next uncollected tier, and only if
        // that tier is unlocked; for example, collected 0 and unlocked 2 give next tier 1, so tier
        // 1 shows collect while tier 2 still shows progress.
        if (nextTier <= eventUserData.iHighestThresholdUnlocked && tier == nextTier) 
        { 
            if (CollectRoot != null) { CollectRoot.SetActive(true); } 

            if (ProgressRoot != null) { ProgressRoot.SetActive(false); }
        }
        else
        { 
            if (CollectRoot != null) { CollectRoot.SetActive(false); }

            if (ProgressRoot != null) { ProgressRoot.SetActive(true); }
        }
    }

    void BuildRewardUI()
    {
        if (rewards != null)
        {
            int rewardIndex = rewards.Length-1;

            bool reverseOtherwise = false;
            // With more than two rewards, the first two slots swap their data: slot 0 shows
            // rewards[1] and slot 1 shows rewards[0], and the rest stay in order; two or fewer
            // rewards keep their order.
            if (rewards.Length > 2) { reverseOtherwise = true; }

            for (int c = 0; c < RewardItems.Length; ++c)
            {
                RewardItem item = RewardItems[c];

                if (c <= rewardIndex)
                {
                    if (rewardIndex == 0 && rewards[c].IsPlayer)
                    {
                        item.FreeAgentRoot = SingleRewardPlayerItemRoot;
                        item.FreeAgent = SingleRewardPlayerItem;
                    }
                    else if (rewardIndex > 0 && c == 0)
                    {
                        // The widget choice still follows the slot index, so with swapping on, the
                        // small player widget goes to slot 0, which displays rewards[1].
                        item.FreeAgentRoot = SingleRewardPlayerItemRootSmall;
                        item.FreeAgent = SingleRewardPlayerItemSmall;
                    }

                    RewardData flippedData = rewards[c];
                    if (reverseOtherwise)
                    {
                        if (c == 0) { flippedData = rewards[1]; }
                        else if (c == 1) { flippedData = rewards[0]; }
                    }

                    item.Set(flippedData);
                    item.gameObject.SetActive(true);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Scales the sprite to the bar width times the fraction but, unlike the summary panel, never
    /// hides or shows it.
    /// </summary>
    private void SetProgressBarGraphic(float currentPercent)
    {
        if (ProgressSprite != null)
        {
            Vector3 newScale = ProgressSprite.transform.localScale;
            newScale.x = ProgressBarWidth * currentPercent;
            ProgressSprite.transform.localScale = newScale;
        }
    }

    void CollectPressed()
    {   
        if (collectPressedEvent != null)
        {
            collectPressedEvent();
        }
    }

}
