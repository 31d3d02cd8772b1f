/*
 * Builds the daily login bonus dialog: localized labels first, then up to five reward slots read
 * from the configured login streak days. Slot one shows today's reward, slots two and three the
 * next two days, slot four the next short-term goal after those, and slot five the final day. A
 * running day counter is carried from slot to slot. Each arrow or dots connector is hidden first
 * and shown only when the slot after it is filled. Pressing OK plays a sound, may schedule a
 * reminder notification for newer users, and closes the dialog.
 */
using Zenmetor.Localization;
using UnityEngine;
using System;
public class DialogLoginStreak : UIDialog
{
    public UILabel HeaderLabel;
    public UILabel DescriptionLabel;

    public UILabel TitleLabel;
    public UILabel PlayLabel;
    public UILabel RewardTextLabel;

    public UILabel okButtonLabel;

    public DailyBonusItem dailyBonusItem1;
    public DailyBonusItem dailyBonusItem2;
    public DailyBonusItem dailyBonusItem3;
    public DailyBonusItem dailyBonusItem4;
    public DailyBonusItem dailyBonusItem5;

    public GameObject arrowFromDay1ToDay2;
    public GameObject arrowFromDay2ToDay3;
    public GameObject dotdotdotAfterDay3;
    public GameObject arrowsFromShortTermGoalToLongTermGoal;

    public void Setup(int iDaysInARow, string strRewardText, Action _okChoiceAction)
    {
        // The caller's action is attached to the dialog's OnClose event rather than run here.
        OnClose += _okChoiceAction;

        if (HeaderLabel != null)
            HeaderLabel.text = Strings.GetString("Daily Bonus");

        if (DescriptionLabel != null)
            DescriptionLabel.text = Strings.GetString("Get a great bonus each consecutive day you play!");

        if (TitleLabel != null)
            TitleLabel.text = Strings.GetString("Today's Bonus");

        if (PlayLabel != null)
        {
            // Only a count of exactly one uses the singular wording; any other count, zero
            // included, uses the plural.
            if (iDaysInARow == 1)
                PlayLabel.text = string.Format(Strings.GetString("You've returned {0} day!"), iDaysInARow);
            else
                PlayLabel.text = string.Format(Strings.GetString("You've returned {0} days in a row!"), iDaysInARow);
        }

        if (RewardTextLabel != null)
            RewardTextLabel.text = string.Format(Strings.GetString("You Won {0}"), strRewardText);

        if (okButtonLabel != null)
            okButtonLabel.text      = Strings.GetString("Collect!");


        LoginStreakDay loginStreakDay;
        // The counter walks forward through the slots. An unassigned slot does not advance it, so
        // later slots then look up from an earlier day.
        int currentLoginStreakDay = iDaysInARow;
        // The last configured streak day: slots two and three are hidden past it, and slot five
        // shows it.
        int finalDayMaxDay = AppManager.Instance.StorageManager.Configuration.LoginStreakDays.FinalDay();
        RewardType rewardType;

        //dailyBonusItem1 is always the current reward earned.
        if (dailyBonusItem1 != null)
        {
            DailyBonusItem dailyBonusItem = dailyBonusItem1;
            loginStreakDay = AppManager.Instance.StorageManager.Configuration.LoginStreakDays.GetByDay(currentLoginStreakDay);
            // When no configuration exists for this day, the slot is hidden instead of being
            // filled.
            if (loginStreakDay != null)
            {
                rewardType = loginStreakDay.GetRewardTypeFromReward();
                dailyBonusItem.Set(currentLoginStreakDay, loginStreakDay.Quantity, rewardType, true, false);
                dailyBonusItem1.gameObject.SetActive(true);
            }
            else
            {
                dailyBonusItem1.gameObject.SetActive(false);
            }
        }

        if (arrowFromDay1ToDay2 != null)
        {
            arrowFromDay1ToDay2.SetActive(false);
        }
        //dailyBonusItem2 is a short term goal that is next.
        if (dailyBonusItem2 != null)
        {
            currentLoginStreakDay++;
            // Example: iDaysInARow 3 with final day 7 fills slot two with day 4 and slot three
            // with day 5. With iDaysInARow 7 the counter reaches 8 and then 9, both past the final
            // day, so both slots are hidden.
            if (currentLoginStreakDay <= finalDayMaxDay)
            {
                DailyBonusItem dailyBonusItem = dailyBonusItem2;
                loginStreakDay = AppManager.Instance.StorageManager.Configuration.LoginStreakDays.GetByDay(currentLoginStreakDay);
                if (loginStreakDay != null)
                {
                    rewardType = loginStreakDay.GetRewardTypeFromReward();
                    dailyBonusItem.Set(currentLoginStreakDay, loginStreakDay.Quantity, rewardType, false, true);
                    dailyBonusItem2.gameObject.SetActive(true);
                    if (arrowFromDay1ToDay2 != null)
                    {
                        arrowFromDay1ToDay2.SetActive(true);
                    }
                }
                else
                {
                    dailyBonusItem2.gameObject.SetActive(false);
                }
            }
            else
            {
                dailyBonusItem2.gameObject.SetActive(false);
            }
        }


        if (arrowFromDay2ToDay3 != null)
        {
            arrowFromDay2ToDay3.SetActive(false);
        }
        //dailyBonusItem3 is a short term goal that is next.
        if (dailyBonusItem3 != null)
        {
            currentLoginStreakDay++;
            if (currentLoginStreakDay <= finalDayMaxDay)
            {
                DailyBonusItem dailyBonusItem = dailyBonusItem3;
                loginStreakDay = AppManager.Instance.StorageManager.Configuration.LoginStreakDays.GetByDay(currentLoginStreakDay);
                if (loginStreakDay != null)
                {
                    rewardType = loginStreakDay.GetRewardTypeFromReward();
                    dailyBonusItem.Set(currentLoginStreakDay, loginStreakDay.Quantity, rewardType, false, false);
                    dailyBonusItem3.gameObject.SetActive(true);
                    if (arrowFromDay2ToDay3 != null)
                    {
                        arrowFromDay2ToDay3.SetActive(true);
                    }
                }
                else
                {
                    dailyBonusItem3.gameObject.SetActive(false);
                }
            }
            else
            {
                dailyBonusItem3.gameObject.SetActive(false);
            }
        }

        if (dotdotdotAfterDay3 != null)
        {
            dotdotdotAfterDay3.SetActive(false);
        }
        if (dailyBonusItem4 != null)
        {
            DailyBonusItem dailyBonusItem = dailyBonusItem4;
            // Looks up from the counter, which now holds the last day tried for slot three, and
            // moves the counter to the day found so slot five can compare against it. Example:
            // continuing from day 5, a goal on day 6 sets the counter to 6.
            loginStreakDay = AppManager.Instance.StorageManager.Configuration.LoginStreakDays.GetNextPossibleShortTermGoalAfterDay(currentLoginStreakDay);
            if (loginStreakDay != null)
            {
                currentLoginStreakDay = loginStreakDay.Day;
                rewardType = loginStreakDay.GetRewardTypeFromReward();
                dailyBonusItem.Set(currentLoginStreakDay, loginStreakDay.Quantity, rewardType, false, false);
                dailyBonusItem4.gameObject.SetActive(true);
                if (dotdotdotAfterDay3 != null)
                {
                    dotdotdotAfterDay3.SetActive(true);
                }
            }
            else
            {
                dailyBonusItem4.gameObject.SetActive(false);
            }
        }

        if(arrowsFromShortTermGoalToLongTermGoal != null)
        {
            arrowsFromShortTermGoalToLongTermGoal.SetActive(false);
        }
        if (dailyBonusItem5 != null)
        {
            // Slot five appears only when the last day reached is before the final day, so a
            // short-term goal that is itself the final day is not shown twice. Example: a counter
            // of 6 with final day 7 shows day 7; a counter of 7 hides the slot.
            if (currentLoginStreakDay < finalDayMaxDay)
            {
                DailyBonusItem dailyBonusItem = dailyBonusItem5;
                loginStreakDay = AppManager.Instance.StorageManager.Configuration.LoginStreakDays.GetByDay(finalDayMaxDay);
                if (loginStreakDay != null)
                {
                    currentLoginStreakDay = loginStreakDay.Day;
                    rewardType = loginStreakDay.GetRewardTypeFromReward();
                    dailyBonusItem.Set(currentLoginStreakDay, loginStreakDay.Quantity, rewardType, false, false);
                    dailyBonusItem5.gameObject.SetActive(true);
                    if (arrowsFromShortTermGoalToLongTermGoal != null)
                    {
                        arrowsFromShortTermGoalToLongTermGoal.SetActive(true);
                    }
                }
                else
                {
                    dailyBonusItem5.gameObject.SetActive(false);
                }
            }
            else
            {
                dailyBonusItem5.gameObject.SetActive(false);
            }
        }
    }

    //---------------------------------------------------------------
    // BUTTONS ACTION
    //---------------------------------------------------------------
    public void OKChoiceAction()
    {
        AppManager.Instance.GameSoundManager.PlayUICurrencyPurchased();

        UserData userData = AppManager.Instance.StorageManager.UserData;
        // Example: LoginBonusDaysSoFar 3 schedules the reminder at LoginBonusStartTime plus 4
        // days. A division rank above 2, or 8 or more bonus days, schedules nothing.
        if (userData.UserProgressionData.DivisionRank <= 2 && userData.MiscUserData.LoginBonusDaysSoFar < 8)
        {  // min rival beater is div 0, max rival beater is div 2, only new-ish users
            DateTime startTimeForNextNotification = userData.MiscUserData.LoginBonusStartTime.AddDays(userData.MiscUserData.LoginBonusDaysSoFar + 1);
            AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.ScheduleLocalNotification(LocalNotificationCreationData.LocalNotificationType.NewUserEngagement, startTimeForNextNotification);
        }

        //Close will destroy Dialog so any calls to its members after Close() will fail as the reference is destroyed
        Close();
    }
}
