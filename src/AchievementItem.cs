/*
 * Drives one achievement row. Set reads the player's unlocked and collected tiers for an
 * achievement from storage and shows one of two states: a collect state when a tier is unlocked
 * but not yet collected, or otherwise the next tier to aim for with its requirement and reward.
 * CollectAction reads the same storage again, marks one tier collected, saves, and asks the
 * storage manager to grant the reward currency. It keeps the amount in fields that
 * OnApplyCurrencyDelta reads when the grant finishes. That callback either rolls the tier back on
 * failure or reports analytics and opens the reward dialog, and both paths redraw the row through
 * UpdateItem, which calls Set again with the stored achievement.
 */
using UnityEngine;

public class AchievementItem : MonoBehaviour
{
   public UILabel name;
   public UILabel yourTitle;
   public UILabel nextTitle;
   public UILabel nextRewardTitle;
   public UILabel nextRewardAmount;
   public GameObject nextRewardInfo;
   public GameObject yourAchievement;
   public GameObject nextAchievement;
   public GameObject youGold;
   public GameObject youSilver;
   public GameObject youBronze;
   public GameObject nextGold;
   public GameObject nextSilver;
   public GameObject nextBronze;
   public GameObject softCurrencyIcon;
   public GameObject hardCurrencyIcon;
   public GameObject collectButton;
   public UILabel neededAmountForNext;
   public UILabel collectButtonLabel;
   public Transform HelpCollectLocation;

   /// <summary>
   /// Achievement from the last Set call; CollectAction, OnApplyCurrencyDelta and UpdateItem all
   /// act on it, so Set must run before any of them.
   /// </summary>
   private Achievement _ach;
   /// <summary>
   /// Reward amounts granted by the latest CollectAction, read by OnApplyCurrencyDelta to tell
   /// which currency was paid and how much, because that callback receives only a success flag.
   /// </summary>
   private int _softRewardCollectedAmount;
   private int _hardRewardCollectedAmount;

	public void Set (Achievement ach)
	{
      _ach = ach;

      // Set zeroes these, so a pending currency callback must read them before anything calls Set
      // again.
      _softRewardCollectedAmount = 0;
      _hardRewardCollectedAmount = 0;

      UserAchievementData userAchievement = AppManager.Instance.StorageManager.UserData.UserAchievementData;

      EUserAchievementLevel levelUnlocked = userAchievement.GetLevelUnlocked(ach.ID);
      EUserAchievementLevel levelCollected = userAchievement.GetLevelCollected(ach.ID);

      EUserAchievementLevel nextLevel = EUserAchievementLevel.None;
      EUserAchievementLevel collectLevel = EUserAchievementLevel.None;
      AchievementReward reward = null;

      bool collectMode = false;

      // A gap between unlocked and collected means a reward is waiting. The tier to collect is the
      // one right after the collected tier, not the unlocked one. Example: unlocked Gold,
      // collected Bronze gives collectLevel Silver and the Silver reward for this category, so
      // tiers are claimed one at a time.
      if (levelUnlocked != levelCollected)
      {
         collectMode = true;

         if (levelCollected == EUserAchievementLevel.None)
         {
            collectLevel = EUserAchievementLevel.Bronze;
            reward = AppManager.Instance.StorageManager.Configuration.AchievementRewards.Get(ach.sortCategory, EUserAchievementLevel.Bronze);
         }
         else if (levelCollected == EUserAchievementLevel.Bronze)
         {
            collectLevel = EUserAchievementLevel.Silver;
            reward = AppManager.Instance.StorageManager.Configuration.AchievementRewards.Get(ach.sortCategory, EUserAchievementLevel.Silver);
         }
         else if (levelCollected == EUserAchievementLevel.Silver)
         {
            collectLevel = EUserAchievementLevel.Gold;
            reward = AppManager.Instance.StorageManager.Configuration.AchievementRewards.Get(ach.sortCategory, EUserAchievementLevel.Gold);
         }
      }
      else
      {
         // Nothing is waiting, so the goal is the tier after the unlocked one. Once Gold is
         // unlocked, nextLevel stays None and reward stays null, which blanks the next-tier title
         // and hides the next medals further down.
         if (levelUnlocked == EUserAchievementLevel.None)
         {
            nextLevel = EUserAchievementLevel.Bronze;
            reward = AppManager.Instance.StorageManager.Configuration.AchievementRewards.Get(ach.sortCategory, EUserAchievementLevel.Bronze);
         }
         else if (levelUnlocked == EUserAchievementLevel.Bronze)
         {
            nextLevel = EUserAchievementLevel.Silver;
            reward = AppManager.Instance.StorageManager.Configuration.AchievementRewards.Get(ach.sortCategory, EUserAchievementLevel.Silver);
         }
         else if (levelUnlocked == EUserAchievementLevel.Silver)
         {
            nextLevel = EUserAchievementLevel.Gold;
            reward = AppManager.Instance.StorageManager.Configuration.AchievementRewards.Get(ach.sortCategory, EUserAchievementLevel.Gold);
         }
         
         // Cleared here and refilled below only when there is a next tier and nextAchievement is
         // assigned.
         if (neededAmountForNext != null)
            neededAmountForNext.text = string.Empty;
      }

      if (name != null)
         name.text = Zenmetor.Localization.Strings.GetString(ach.NameID);

      // Three wordings: nothing unlocked yet, a reward waiting to be collected, or every unlocked
      // tier already collected.
      if (yourTitle != null)
      {
         if (levelUnlocked == EUserAchievementLevel.None)
            yourTitle.text = Zenmetor.Localization.Strings.GetString("Not Achieved Yet");
         else 
         {
            if (collectMode)
               yourTitle.text = Zenmetor.Localization.Strings.GetString("You've Unlocked:");
            else
               yourTitle.text = Zenmetor.Localization.Strings.GetString("You've Acheived:");
         }
      }

      // Earned medals accumulate. Silver lights Bronze and Silver, and any unlocked level past
      // Silver is handled as Gold, lighting all three.
      if (yourAchievement != null)
      {
         if (levelUnlocked == EUserAchievementLevel.None)
         {
            yourAchievement.SetActive(true);
            youBronze.SetActive(false);
            youSilver.SetActive(false);
            youGold.SetActive(false);
         }
         else
         {
            yourAchievement.SetActive(true);
            if (levelUnlocked == EUserAchievementLevel.Bronze)
            {
               if (youBronze != null)
                  youBronze.SetActive(true);
               if (youSilver != null)
                  youSilver.SetActive(false);
               if (youGold != null)
                  youGold.SetActive(false);
            }
            else if (levelUnlocked == EUserAchievementLevel.Silver)
            {
               if (youBronze != null)
                  youBronze.SetActive(true);
               if (youSilver != null)
                  youSilver.SetActive(true);
               if (youGold != null)
                  youGold.SetActive(false);
            }
            else // Gold
            {
               if (youBronze != null)
                  youBronze.SetActive(true);
               if (youSilver != null)
                  youSilver.SetActive(true);
               if (youGold != null)
                  youGold.SetActive(true);
            }
         }
      }

      // Collect mode swaps the next-tier panel for the collect button and hides the next medals,
      // since the target tier is the one being claimed.
      if (collectMode)
      {
         if (neededAmountForNext != null)
         {
            // Shows the bare requirement of the tier being collected, unlike the formatted "{0}
            // Needed" text used for a next tier.
            if (collectLevel == EUserAchievementLevel.Bronze)
               neededAmountForNext.text = ach.iNeededForBronze.ToString();
            else if (collectLevel == EUserAchievementLevel.Silver)
               neededAmountForNext.text = ach.iNeededForSilver.ToString();
            else if (collectLevel == EUserAchievementLevel.Gold)
               neededAmountForNext.text = ach.iNeededForGold.ToString();
            else
               neededAmountForNext.text = string.Empty;
         }

         if (nextRewardInfo != null)
            nextRewardInfo.SetActive(false);

         if (collectButton != null)
         {
            collectButton.SetActive(true);
            if (collectButtonLabel != null)
               collectButtonLabel.text = Zenmetor.Localization.Strings.GetString("Collect!");
         }

         if (nextBronze != null)
            nextBronze.SetActive(false);
         if (nextSilver != null)
            nextSilver.SetActive(false);
         if (nextGold != null)
            nextGold.SetActive(false);
      }
      else 
      {
         // Outside collect mode the collect button is hidden and the next-tier panel is shown.
         if (collectButton != null)
            collectButton.SetActive(false);

         if (nextRewardInfo != null)
            nextRewardInfo.SetActive(true);

         if (nextTitle != null)
         {
            if (nextLevel == EUserAchievementLevel.None)
               nextTitle.text = string.Empty;
            else
               nextTitle.text = Zenmetor.Localization.Strings.GetString("Next:");
         }

         // Everything below, including the reward labels and icons, is updated only when
         // nextAchievement is assigned; without it those widgets keep whatever they showed before.
         if (nextAchievement != null)
         {
            if (nextLevel == EUserAchievementLevel.None)
            {
               nextAchievement.SetActive(false);
            }
            else
            {
               nextAchievement.SetActive(true);
               // Exactly one next medal is lit, the one matching nextLevel.
               if (nextBronze != null)
                  nextBronze.SetActive(nextLevel == EUserAchievementLevel.Bronze);
               if (nextSilver != null)
                  nextSilver.SetActive(nextLevel == EUserAchievementLevel.Silver);
               if (nextGold != null)
                  nextGold.SetActive(nextLevel == EUserAchievementLevel.Gold);
               if (nextLevel == EUserAchievementLevel.Bronze)
               {
                  if (neededAmountForNext != null)
                     neededAmountForNext.text = string.Format(Zenmetor.Localization.Strings.GetString("{0} Needed"), ach.iNeededForBronze);
               }
               else if (nextLevel == EUserAchievementLevel.Silver)
               {
                  if (neededAmountForNext != null)
                     neededAmountForNext.text = string.Format(Zenmetor.Localization.Strings.GetString("{0} Needed"), ach.iNeededForSilver);
               }
               else // Gold
               {
                  if (neededAmountForNext != null)
                     neededAmountForNext.text = string.Format(Zenmetor.Localization.Strings.GetString("{0} Needed"), ach.iNeededForGold);
               }
               
               // Reward widgets are blanked first and then filled again from reward just below.
               if (nextRewardTitle != null)
                  nextRewardTitle.text = string.Empty;
               if (nextRewardAmount != null)
                  nextRewardAmount.text = string.Empty;
               if (softCurrencyIcon != null)
                  softCurrencyIcon.SetActive(false);
               if (hardCurrencyIcon != null)
                  hardCurrencyIcon.SetActive(false);
            }

            // reward is null when there is no next tier, or when the reward lookup returned null.
            if (reward == null)
            {
               if (nextRewardTitle != null)
                  nextRewardTitle.text = string.Empty;
               if (nextRewardAmount != null)
                  nextRewardAmount.text = string.Empty;
               if (softCurrencyIcon != null)
                  softCurrencyIcon.SetActive(false);
               if (hardCurrencyIcon != null)
                  hardCurrencyIcon.SetActive(false);
            }
            else
            {
               if (nextRewardTitle != null)
                  nextRewardTitle.text = Zenmetor.Localization.Strings.GetString("Rewards:");
               if (reward != null)
               {
                  // Only one currency is displayed: the soft amount when it is positive, otherwise
                  // the hard amount. When neither is positive, the amount label and both icons are
                  // cleared.
                  if (reward.SoftAmount > 0)
                  {
                     if (nextRewardAmount != null)
                        nextRewardAmount.text = reward.SoftAmount.ToString();
                     if (softCurrencyIcon != null)
                        softCurrencyIcon.SetActive(true);
                     if (hardCurrencyIcon != null)
                        hardCurrencyIcon.SetActive(false);
                  }
                  else if (reward.HardAmount > 0)
                  {
                     if (nextRewardAmount != null)
                        nextRewardAmount.text = reward.HardAmount.ToString();
                     if (softCurrencyIcon != null)
                        softCurrencyIcon.SetActive(false);
                     if (hardCurrencyIcon != null)
                        hardCurrencyIcon.SetActive(true);
                  }
                  else
                  {
                     if (nextRewardAmount != null)
                        nextRewardAmount.text = string.Empty;
                     if (softCurrencyIcon != null)
                        softCurrencyIcon.SetActive(false);
                     if (hardCurrencyIcon != null)
                        hardCurrencyIcon.SetActive(false);
                  }
               }
            }
         }
      }
	}

   /// <summary>
   /// Claims one tier per call. Levels are read again from storage rather than taken from what Set
   /// displayed, so the tier claimed is the one after the stored collected tier. Example: unlocked
   /// Silver, collected None claims Bronze, and the redraw then offers Silver.
   /// </summary>
   public void CollectAction()
   {
      if (_ach != null)
      {
         UserAchievementData userAchievement = AppManager.Instance.StorageManager.UserData.UserAchievementData;

         EUserAchievementLevel levelUnlocked = userAchievement.GetLevelUnlocked(_ach.ID);
         EUserAchievementLevel levelCollected = userAchievement.GetLevelCollected(_ach.ID);

         EUserAchievementLevel nextLevel = EUserAchievementLevel.None;
         AchievementReward reward = null;

         if (levelUnlocked != levelCollected)
         {
            if (levelCollected == EUserAchievementLevel.None)
            {
               nextLevel = EUserAchievementLevel.Bronze;
               reward = AppManager.Instance.StorageManager.Configuration.AchievementRewards.Get(_ach.sortCategory, EUserAchievementLevel.Bronze);
            }
            else if (levelCollected == EUserAchievementLevel.Bronze)
            {
               nextLevel = EUserAchievementLevel.Silver;
               reward = AppManager.Instance.StorageManager.Configuration.AchievementRewards.Get(_ach.sortCategory, EUserAchievementLevel.Silver);
            }
            else if (levelCollected == EUserAchievementLevel.Silver)
            {
               nextLevel = EUserAchievementLevel.Gold;
               reward = AppManager.Instance.StorageManager.Configuration.AchievementRewards.Get(_ach.sortCategory, EUserAchievementLevel.Gold);
            }

            // The collected level is written and saved before the currency request, so the tier
            // counts as claimed while the grant is pending; OnApplyCurrencyDelta reverts it if the
            // grant fails.
            if (nextLevel != EUserAchievementLevel.None)
            {
               userAchievement.SetLevelCollected(_ach.ID, nextLevel);
               AppManager.Instance.StorageManager.SaveUserAchievementData(null);

               // Only one currency is granted, and hard takes precedence when both amounts are
               // positive. The amount is stored in a field so the callback can report it.
               if (reward.HardAmount > 0)
               {
                  _hardRewardCollectedAmount = reward.HardAmount;
                  AppManager.Instance.StorageManager.ApplyCurrencyDelta(ECurrencyType.HARD, reward.HardAmount, OnApplyCurrencyDelta, false);
               }
               else if (reward.SoftAmount > 0)
               {
                  _softRewardCollectedAmount = reward.SoftAmount;
                  AppManager.Instance.StorageManager.ApplyCurrencyDelta(ECurrencyType.SOFT, reward.SoftAmount, OnApplyCurrencyDelta, false);
               }

               // The sound plays as soon as the request is made, without waiting for the callback.
               AppManager.Instance.GameSoundManager.PlayUICurrencyPurchased();
            }
         }
      }
   }
   /// <summary>
   /// Callback after the currency change; the stored amounts tell which currency was granted, and
   /// the level is read after collection, so it names the tier just collected (or undone on failure).
   /// </summary>
   public void OnApplyCurrencyDelta(bool success)
   {
      // Hard is chosen when its stored amount is positive, otherwise soft; when neither is
      // positive, the reported amount stays 0.
      bool bHard = false;
      int iRewardAmount = 0;

      if (_hardRewardCollectedAmount > 0) 
      {
         bHard = true;
         iRewardAmount = _hardRewardCollectedAmount;
      }
      else if (_softRewardCollectedAmount > 0) 
      {
         bHard = false;
         iRewardAmount = _softRewardCollectedAmount;
      }

      // Analytics labels default to Beginner and Bronze, so any category other than Advanced or
      // Expert is reported as Beginner.
      string sCategory = "Beginner";
      string sLevel = "Bronze";

      if (_ach.sortCategory == EAchSortCategory.Advanced)
         sCategory = "Advanced";
      else if (_ach.sortCategory == EAchSortCategory.Expert)
         sCategory = "Expert";

      UserAchievementData userAchievement = AppManager.Instance.StorageManager.UserData.UserAchievementData;
      EUserAchievementLevel levelCollected = userAchievement.GetLevelCollected(_ach.ID);
      if (!success)
      {
         // No currency was granted, so the tier just collected goes back to uncollected.
         userAchievement.SetLevelCollected(_ach.ID, levelCollected - 1);
         AppManager.Instance.StorageManager.SaveUserAchievementData(null);
         UpdateItem();
         return;
      }
      // Notification level maps Bronze to 1, Silver to 2 and Gold to 3; any other collected level
      // keeps 1 and the Bronze label.
      int iNotificationLevel = 1;

      if (levelCollected == EUserAchievementLevel.Silver)
      {
         sLevel = "Silver";
         iNotificationLevel = 2;
      }
      else if (levelCollected == EUserAchievementLevel.Gold)
      {
         sLevel = "Gold";
         iNotificationLevel = 3;
      }

      GameAnalytics.ReportAchievementRewardCollectedCurrencyEarned(iRewardAmount, bHard, sCategory, sLevel);

      // UpdateItem runs Set, which zeroes the stored reward amounts, so it has to come after those
      // amounts were copied into iRewardAmount and bHard.
      UpdateItem();

      ShellManager.Instance.ShowAchievementRewardCollectedDialog(iRewardAmount, bHard, iNotificationLevel, OnNotificationClose);
   }
   /// <summary>
   /// The flag is not read. Whatever the dialog result, the whole menu is rebuilt, not just this
   /// row.
   /// </summary>
   public void OnNotificationClose(bool success)
   {
      // This forces a refresh of the stats achievements menu
      ShellManager.Instance.RefreshStatsAchievementsMenu();
   }
   /// <summary>
   /// Redraws this row from storage using the achievement from the last Set call.
   /// </summary>
   public void UpdateItem()
   {
      Set(_ach);
   }
}
