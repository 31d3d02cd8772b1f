using System;
using System.Xml.Serialization;

/// <summary>
/// A timed event rewarding hard currency spent while it runs, tier by tier. Progress is shown per
/// tier: each tier owns the stretch from the previous tier's gold to its own.
/// </summary>
[Serializable]
[XmlType("TieredSpenderEvent")]
public class TieredSpenderEvent
{
    [XmlAttribute("ID")]
    public string ID { get; set; }

    /// <summary>
    /// Localization key of the event's name.
    /// </summary>
    [XmlAttribute("Name")]
    public string Name { get; set; }

    /// <summary>
    /// Personal events run per user instead of on the shared dates; the Android flag marks the
    /// ones offered to users qualified for personal events.
    /// </summary>
    [XmlAttribute("PersonalEvent")]
    public bool PersonalEvent { get; set; }

    [XmlAttribute("AndroidPersonalEvent")]
    public bool AndroidPersonalEvent { get; set; }

    [XmlAttribute("EventStartDate")]
    public string EventStartDateProxy
    {
        get
        {
            return EventStartDate.ToString("MM/dd/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture);
        }
        set
        {
            EventStartDate = DateTime.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    [XmlIgnore]
    public DateTime EventStartDate { get; set; }

    [XmlAttribute("EventEndDate")]
    public string EventEndDateProxy
    {
        get
        {
            return EventEndDate.ToString("MM/dd/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture);
        }
        set
        {
            EventEndDate = DateTime.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    [XmlIgnore]
    public DateTime EventEndDate { get; set; }

    [XmlElement("TieredSpenderTier")]
    public TieredSpenderTier[] Tiers;

    public int GetTotalTiers()
    {
        return Tiers == null ? 0 : Tiers.Length;
    }

    /// <summary>
    /// The tier at that zero-based index, or null outside the list.
    /// </summary>
    public TieredSpenderTier GetTierByIndex(int index)
    {
        if (Tiers == null || index < 0 || index >= Tiers.Length)
        {
            return null;
        }
        return Tiers[index];
    }

    /// <summary>
    /// The rewards of that tier, or null for a missing tier or one without rewards.
    /// </summary>
    public RewardData[] GetRewardsForTier(int index)
    {
        TieredSpenderTier tier = GetTierByIndex(index);
        if (tier == null || tier.Rewards == null || tier.Rewards.Length == 0)
        {
            return null;
        }
        return tier.Rewards;
    }

    /// <summary>
    /// The tier the spending is working toward: the first whose gold is not reached yet, or the
    /// last tier once all are reached; -1 when the event has no tiers. Example: tiers at 100, 250
    /// and 500 give 0 for 90 spent, 1 for 100 and 2 for 600.
    /// </summary>
    public int GetTierIndexBasedOnSpentCurrency(int currencySpent)
    {
        int total = GetTotalTiers();
        for (int i = 0; i < total; i++)
        {
            if (currencySpent < Tiers[i].GoldNeededForReward)
            {
                return i;
            }
        }
        return total - 1;
    }

    /// <summary>
    /// Progress through the tier's own stretch, from 0 to 1. Example: tiers at 100 and 250 with 175
    /// spent give 0.5 for tier 1 and 1 for tier 0.
    /// </summary>
    public float GetPercentProgressForTier(int index, int currencySpent)
    {
        return Clamp01(GetNormalizedPercentForTier(index, currencySpent));
    }

    /// <summary>
    /// The same fraction as GetPercentProgressForTier, not clamped: below 0 before the previous
    /// tier is reached, above 1 past this tier.
    /// </summary>
    public float GetNormalizedPercentForTier(int index, int currencySpent)
    {
        TieredSpenderTier tier = GetTierByIndex(index);
        if (tier == null)
        {
            return 0f;
        }
        int previousGold = index > 0 ? Tiers[index - 1].GoldNeededForReward : 0;
        int stretch = tier.GoldNeededForReward - previousGold;
        if (stretch <= 0)
        {
            return currencySpent >= tier.GoldNeededForReward ? 1f : 0f;
        }
        return (float)(currencySpent - previousGold) / stretch;
    }

    /// <summary>
    /// Spending against the tier's whole price counted from zero, from 0 to 1. Example: 175 spent
    /// toward a 250 tier gives 0.7.
    /// </summary>
    public float GetAbsoluteProgress(int currencySpent, int index)
    {
        TieredSpenderTier tier = GetTierByIndex(index);
        if (tier == null)
        {
            return 0f;
        }
        if (tier.GoldNeededForReward <= 0)
        {
            return 1f;
        }
        return Clamp01((float)currencySpent / tier.GoldNeededForReward);
    }

    /// <summary>
    /// The player awarded by the highest tier (its first player reward), or null when that tier
    /// gives no player.
    /// </summary>
    public PlayerData GetPlayerOfHighestTier()
    {
        RewardData[] rewards = GetRewardsForTier(GetTotalTiers() - 1);
        if (rewards != null)
        {
            foreach (RewardData reward in rewards)
            {
                if (reward != null && reward.IsPlayer)
                {
                    return AppManager.Instance.StorageManager.PlayerDataList.getByID(reward.FreeAgentID);
                }
            }
        }
        return null;
    }

    static float Clamp01(float value)
    {
        return value < 0f ? 0f : (value > 1f ? 1f : value);
    }
}
