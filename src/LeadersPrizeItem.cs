/*
 * Shows one leaderboard prize tier as a range label prefixed with "#" and a row of reward slots.
 * Set stores the rewards and fills the slots before writing the label. Slots beyond the reward
 * count are hidden, and with three or more rewards the first two slots show their rewards in
 * swapped order.
 */
using UnityEngine;
using Zenmetor.Localization;

public class LeadersPrizeItem : MonoBehaviour
{
    public UILabel RangeLabel;

    public RewardItem[] RewardItems;
    public GameObject SingleRewardPlayerItemRoot;
    public PlayerItem SingleRewardPlayerItem;
    public GameObject SingleRewardPlayerItemRootSmall;
    public PlayerItem SingleRewardPlayerItemSmall;

    private RewardData[] rewards;

    public void Set(string range, RewardData[] rewards)
    {
        this.rewards = rewards;

        BuildRewardUI();

        if (RangeLabel != null)
            RangeLabel.text = "#" + range;
    }

    private void BuildRewardUI()
    {
        // A null array leaves every slot in whatever state an earlier call left it.
        if (rewards != null)
        {
            int lastIndex = rewards.Length - 1;

            bool reverse = false;
            // Example: rewards A, B, C fill slots 0, 1, 2 with B, A, C; with one or two rewards
            // the order is kept.
            if (rewards.Length > 2)
                reverse = true;

            for (int i = 0; i < RewardItems.Length; i++)
            {
                RewardItem item = RewardItems[i];

                if (i <= lastIndex)
                {
                    // A lone player reward uses the large player widget; with several rewards slot
                    // 0 gets the small one and other slots keep their own.
                    if (lastIndex == 0 && rewards[i].IsPlayer)
                    {
                        item.FreeAgentRoot = SingleRewardPlayerItemRoot;
                        item.FreeAgent = SingleRewardPlayerItem;
                    }
                    else if (lastIndex > 0 && i == 0)
                    {
                        item.FreeAgentRoot = SingleRewardPlayerItemRootSmall;
                        item.FreeAgent = SingleRewardPlayerItemSmall;
                    }

                    RewardData data = rewards[i];

                    if (reverse)
                    {
                        if (i == 0)
                            data = rewards[1];
                        else if (i == 1)
                            data = rewards[0];
                    }

                    item.Set(data);

                    item.gameObject.SetActive(true);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
    }
}
