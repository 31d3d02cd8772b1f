/*
 * Shows a division's localized upper-case name and icon with a localized caption, then fills a
 * fixed set of reward slots from the given rewards. Slots past the reward count are hidden, and
 * rewards past the slot count are not shown.
 */
using System;
using UnityEngine;
using Zenmetor;
using Zenmetor.Localization;

public class DivisionBumpRewardItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UISprite RankIcon;
    public UILabel RewardsLabel;

    public RewardItem[] items;
    
    public void Set(ProgressionDivision pd, RewardData[] rewards)
    {
        if (NameLabel != null)
        {
            NameLabel.text = Strings.GetString(pd.Name).ToUpper();
        }
        if (RankIcon != null)
        {
            if (pd != null)
            {
                RankIcon.spriteName = pd.IconName;    
            }
        }
        if (RewardsLabel != null)
        {
            RewardsLabel.text = Strings.GetString("Rewards Collected:");
        }
        if (items != null)
        {
            // With four slots and two rewards, slots 0 and 1 are filled and shown, and slots 2 and
            // 3 are hidden.
            for (int i = 0; i < items.Length; i++)
            {
                if (i < rewards.Length)
                {
                    items[i].Set(rewards[i]);
                    items[i].gameObject.SetActive(true);
                }
                else
                {
                    items[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
