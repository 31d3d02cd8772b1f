/*
 * Fills one day's cell of a daily bonus display from a day number, a quantity, a reward type and
 * two day flags. Set switches on only the icon that matches the reward type and builds a localized
 * reward text. Currencies carry their amount inside that text, while every other type shows the
 * quantity in a separate circle. Each widget reference is null-checked, so unassigned widgets are
 * skipped.
 */
using UnityEngine;
using Zenmetor;
using Zenmetor.Localization;

public class DailyBonusItem : MonoBehaviour
{
    public UILabel DayHeaderLabel;
    public GameObject ItemConsumableBG;
    public GameObject ItemBonusGameIcon;
    public GameObject ItemEnergyBarIcon;
    public GameObject ItemIceWrapIcon;
    public GameObject ItemSoftCurrencyIcon;
    public GameObject ItemHardCurrencyIcon;
    public GameObject ItemNumberOneDraftPickIcon;
    public GameObject ItemFirstRoundDraftPickIcon;
    public GameObject ItemSecondRoundDraftPickIcon;
    public GameObject ItemLateRoundDraftPickIcon;
    public GameObject ItemQuantityCircle;
    public UILabel ItemQuantityLabel;
    public UILabel RewardAmountLabel;
    public GameObject TodayIndicator;
    public UILabel TodayLabel;

    /// <summary>
    /// For example Set(3, 500, RewardType.SoftCurrency, false, true) gives the header "Day 3" and
    /// shows only the soft currency icon. The reward text is the localized "{0} Cash" format filled
    /// with 500, the quantity circle is hidden with an empty label, and the indicator reads
    /// "Tomorrow".
    /// </summary>
    public void Set(int iDay, int iQuantity, RewardType rewardType, bool bToday, bool bTomorrow)
    {
        // Stays empty for a reward type with no branch below, and also when the icon field for the
        // type is unassigned, because each text is set inside its icon's null check.
        string rewardAmount = string.Empty;

        if (DayHeaderLabel != null)
        {
            DayHeaderLabel.text = string.Format("Day {0}", iDay);
        }
        if (ItemConsumableBG != null)
        {
            // The shared consumable background shows only behind the three consumable types.
            ItemConsumableBG.SetActive((rewardType == RewardType.BonusGame ||
                rewardType == RewardType.EnergyBar || rewardType == RewardType.IceWrap));
        }
        if (ItemBonusGameIcon != null)
        {
            ItemBonusGameIcon.SetActive((rewardType == RewardType.BonusGame));
            if (rewardType == RewardType.BonusGame)
            {
                rewardAmount = Strings.GetString("Bonus Game");
            }
        }
        if (ItemEnergyBarIcon != null)
        {
            ItemEnergyBarIcon.SetActive((rewardType == RewardType.EnergyBar));
            if (rewardType == RewardType.EnergyBar)
            {
                rewardAmount = Strings.GetString("Energy Bar");
            }
        }
        if (ItemIceWrapIcon != null)
        {
            ItemIceWrapIcon.SetActive((rewardType == RewardType.IceWrap));
            if (rewardType == RewardType.IceWrap)
            {
                rewardAmount = Strings.GetString("Ice Wrap");
            }
        }
        if (ItemSoftCurrencyIcon != null)
        {
            ItemSoftCurrencyIcon.SetActive((rewardType == RewardType.SoftCurrency));
            if (rewardType == RewardType.SoftCurrency)
            {
                // The format string itself goes through localization, so the translated text
                // decides where the quantity appears.
                rewardAmount = string.Format(Strings.GetString("{0} Cash"), iQuantity);
            }
        }
        if (ItemHardCurrencyIcon != null)
        {
            ItemHardCurrencyIcon.SetActive((rewardType == RewardType.HardCurrency));
            if (rewardType == RewardType.HardCurrency)
            {
                rewardAmount = string.Format(Strings.GetString("{0} Gold"), iQuantity);
            }
        }
        if (ItemNumberOneDraftPickIcon != null)
        {
            ItemNumberOneDraftPickIcon.SetActive((rewardType == RewardType.Number1DraftPick));
            if (rewardType == RewardType.Number1DraftPick)
            {
                rewardAmount = Strings.GetString("Number One Draft Pick");
            }
        }
        if (ItemFirstRoundDraftPickIcon != null)
        {
            ItemFirstRoundDraftPickIcon.SetActive((rewardType == RewardType.FirstRoundDraftPick));
            if (rewardType == RewardType.FirstRoundDraftPick)
            {
                rewardAmount = Strings.GetString("First Round Draft Pick");
            }
        }
        if (ItemSecondRoundDraftPickIcon != null)
        {
            ItemSecondRoundDraftPickIcon.SetActive((rewardType == RewardType.SecondRoundDraftPick));
            if (rewardType == RewardType.SecondRoundDraftPick)
            {
                rewardAmount = Strings.GetString("Second Round Draft Pick");
            }
        }
        if (ItemLateRoundDraftPickIcon != null)
        {
            ItemLateRoundDraftPickIcon.SetActive((rewardType == RewardType.LateRoundDraftPick));
            if (rewardType == RewardType.LateRoundDraftPick)
            {
                rewardAmount = Strings.GetString("Late Round Draft Pick");
            }
        }
        if (ItemQuantityCircle != null)
        {
            // Currency amounts are already written into the reward text, so the circle and the
            // quantity label are left out for them; every other type shows the raw quantity there.
            ItemQuantityCircle.SetActive((rewardType != RewardType.HardCurrency && rewardType != RewardType.SoftCurrency));
        }
        if (ItemQuantityLabel != null)
        {
            if (rewardType == RewardType.SoftCurrency || rewardType == RewardType.HardCurrency)
            {
                ItemQuantityLabel.text = string.Empty;
            }
            else
            {
                ItemQuantityLabel.text = iQuantity.ToString();
            }
        }
        if (RewardAmountLabel != null)
        {
            RewardAmountLabel.text = rewardAmount;
        }
        if (TodayIndicator != null)
        {
            // One indicator covers both today and tomorrow; the label below tells them apart, and
            // Today wins when both flags are true.
            TodayIndicator.SetActive(bToday || bTomorrow);
        }
        if (TodayLabel != null)
        {
            if (bToday)
            {
                TodayLabel.text = Strings.GetString("Today");
            }
            else if (bTomorrow)
            {
                TodayLabel.text = Strings.GetString("Tomorrow");
            }
            else
            {
                // Without this, a later Set call for an ordinary day would keep the text from an
                // earlier call.
                TodayLabel.text = string.Empty;
            }
        }
    }
}
