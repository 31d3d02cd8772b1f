using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable()]
[XmlTypeAttribute("LocalNotificationScheduler")]
/// <summary>
/// A class that manages the scheduling of local notifications.
/// The current implementation supports scheduling hourly/daily limits of local notifications.
/// The scheduling uses a priority-based system to decide which local notifications will get scheduled based on importance.
/// 
/// How to use:
/// Just call the ScheduleLocalNotification() function.
/// Cancellation of existing local notifications will handle automatically based on hourly or daily limits.
/// 
/// There is a local backend check for hourly/daily limits of local notifications being scheduled.
/// The limits are specified in the Xml Configuration file.
/// The scheduler will make sure that on the current date, we never schedule more than the specified limits.
/// The safe schedule start and end times should be defaulted to 7:30am to 9:30pm, which is a safe time frame
/// for sending push notifications (in order not to wake up players).
/// 
/// Example Usage:
/// AppManager.Instance.LocalNotificationScheduler.ScheduleLocalNotification(LocalNotificationCreationData.LocalNotificationType.FullEnergy, scheduleTime);
/// </summary>
public class LocalNotificationScheduler : Serializable<LocalNotificationScheduler>
{
    // enum to define a variety of cancellation types
    private enum CancellationType
    {
        Hourly,
        Daily
    }

    #region Constants

    // constant string for User Info Type key
    private const string USER_INFO_TYPE_KEY = "Type";

    #endregion

    #region Initialization

    /// <summary>
    /// Initializes a new instance of the <see cref="LocalNotificationScheduler"/> class.
    /// </summary>
    public LocalNotificationScheduler()
    {
    }

    #endregion

    #region Xml Serialization

    /// <summary>
    /// Maxes the local notifications per hour.
    /// </summary>
    /// <value>The max local notifications per hour.</value>
    [XmlAttribute("MaxLocalNotificationsPerHour")]
    public int MaxLocalNotificationsPerHour { get; set; }

    /// <summary>
    /// Maxes the local notifications per day.
    /// </summary>
    /// <value>The max local notifications per day.</value>
    [XmlAttribute("MaxLocalNotificationsPerDay")]
    public int MaxLocalNotificationsPerDay { get; set; }

    /// <summary>
    /// The start time of the scheduler to schedule local notifications. Only start scheduling after this time of day.
    /// </summary>
    /// <value>The safe schedule start time.</value>
    [XmlAttribute("SafeScheduleStartTime")]
    public string SafeScheduleStartTime { get; set; }

    /// <summary>
    /// The end time of the scheduler to schedule local notifications. Cannot start scheduling after this time of day.
    /// </summary>
    /// <value>The safe schedule end time.</value>
    [XmlAttribute("SafeScheduleEndTime")]
    public string SafeScheduleEndTime { get; set; }

    /// <summary>
    /// The number of days ahead to schedule static events such as new user engagement events.
    /// e.g. if you set this to 30, that means every time you launch the app, it will deterministically schedule
    /// all local notifications in the next 30 days. This save battery compared to re-scheduling the same
    /// notifications every day day. Note that if the user spends large amounts of time in the app, the scheduled
    /// notifications may be overridden by the 64 total notifications maximum.
    /// </summary>
    /// <value>The number of days ahead to schedule static events.</value>
    [XmlAttribute("DaysAheadToScheduleStaticEvents")]
    public double DaysAheadToScheduleStaticEvents { get; set; }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents the current <see cref="LocalNotificationScheduler"/>.
    /// </summary>
    /// <returns>A <see cref="System.String"/> that represents the current <see cref="LocalNotificationScheduler"/>.</returns>
    public override string ToString()
    {
        return string.Format("[LocalNotificationScheduler: MaxLocalNotificationsPerHour={0}, MaxLocalNotificationsPerDay={1}, SafeScheduleStartTime={2}, SafeScheduleEndTime={3}]", MaxLocalNotificationsPerHour, MaxLocalNotificationsPerDay, SafeScheduleStartTime, SafeScheduleEndTime);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the start time of the scheduler.
    /// </summary>
    /// <value>The scheduler start time.</value>
    TimeSpan SchedulerStartTime
    {
        get
        {
            // Parsed again on every access. A missing or malformed configuration value throws here
            // instead of falling back to a default.
            return TimeSpan.Parse(SafeScheduleStartTime); // e.g. 7:30
        }
    }

    /// <summary>
    /// Gets the end time of the scheduler.
    /// </summary>
    /// <value>The scheduler end time.</value>
    TimeSpan SchedulerEndTime
    {
        get
        {
            return TimeSpan.Parse(SafeScheduleEndTime); // e.g. 21:30
        }
    }

    #endregion

    #region Schedule Local Notifications

    /// <summary>
    /// Schedules the local notification.
    /// </summary>
    /// <param name="type">The type of local notification to schedule.</param>
    /// <param name="scheduleTime">The time we would like to schedule the local notification.</param>
    /// <param name="sourceData">Optional source data to help build alert body.</param>
    public void ScheduleLocalNotification(LocalNotificationCreationData.LocalNotificationType type, DateTime scheduleTime, object sourceData = null)
    {
        // None is rejected up front because it is the marker GetLocalNotificationType returns for
        // notifications this scheduler did not create, so a None notification could never be
        // matched or prioritised later.
        if (type == LocalNotificationCreationData.LocalNotificationType.None)
        {
            Debug.LogError("ScheduleLocalNotification | LocalNotificationType cannot be None! Use any value other than None. Exiting ScheduleLocalNotification...");
            return;
        }
        
        LocalNotificationCreationData localNotificationCreationData = GetLocalNotificationCreationDataBasedOnType(type);

        if (localNotificationCreationData == null)
        {
            Debug.LogError("ScheduleLocalNotification | localNotificationCreationData is null! This means there might be an error with LocalNotificationCreationData in the Configuration.xml file. Exiting ScheduleLocalNotification...");
            return;
        }

        // Both this check and the delay in the private ScheduleLocalNotification use
        // StorageManager.CurrentDateTime, so a time equal to now passes and yields a zero-second
        // delay.
        if (scheduleTime < AppManager.Instance.StorageManager.CurrentDateTime())
        {
            Debug.LogWarning("ScheduleLocalNotification | Trying to schedule local notification of type: " + type + ", but it's scheduleTime is in the past! Cannot schedule local notifications in the past. Exiting ScheduleLocalNotification...");
            return;
        }

        Zenmetor.PushNotifications.PushNotifications.ILocalNotification localNotificationToSchedule = CreateLocalNotificationToSchedule(localNotificationCreationData, scheduleTime, sourceData);

        // Duplicates are detected by type plus exact fire date, so the same type at a different
        // minute is treated as a new notification and counts against the caps.
        if (IsLocalNotificationScheduled(localNotificationToSchedule))
        {
            Debug.LogWarning("ScheduleLocalNotification | localNotificationToSchedule is already scheduled! Exiting ScheduleLocalNotification...");
            return;
        }

        // The window test uses only the time of day of the fire date, so the date itself never
        // matters here.
        if (IsDateInSafeScheduleTimeRange(localNotificationToSchedule.fireDate))
        {
            // When the day cap is full but the hour is not, the swap candidate is the lowest
            // priority of the whole day. When the hour is full, the swap candidate always comes
            // from that hour, whatever the day count.
            if (!ReachedMaxLocalNotificationsPerDay(localNotificationToSchedule.fireDate))
            {
                if (!ReachedMaxLocalNotificationsPerHour(localNotificationToSchedule.fireDate))
                {
                    ScheduleLocalNotification(localNotificationToSchedule);
                }
                else
                {
                    // A full hour means one of that hour's notifications must go, so only that
                    // hour is searched for a lower-priority victim.
                    PriorityBasedCancellationStrategy(CancellationType.Hourly, localNotificationToSchedule);
                }
            }
            else
            {
                if (!ReachedMaxLocalNotificationsPerHour(localNotificationToSchedule.fireDate))
                {
                    PriorityBasedCancellationStrategy(CancellationType.Daily, localNotificationToSchedule);
                }
                else
                {
                    PriorityBasedCancellationStrategy(CancellationType.Hourly, localNotificationToSchedule);
                }
            }
        }
        else
        {
            Debug.LogWarning("ScheduleLocalNotification | localNotificationToSchedule is scheduled outside of the SafeZone. Exiting ScheduleLocalNotification...");
            return;
        }
    }

    /// <summary>
    /// Cancels all scheduled local notifications of type.
    /// </summary>
    /// <param name="type">The type of local notification to cancel.</param>
    public void CancelAllScheduledLocalNotificationsOfType(LocalNotificationCreationData.LocalNotificationType type)
    {
        Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] localNotificationsToCancel = GetScheduledLocalNotificationsThatMatchType(type);

        if (localNotificationsToCancel != null)
        {
            Zenmetor.PushNotifications.PushNotifications pushNotifications = Zenmetor.PushNotifications.PushNotifications.GetInstance();

            if (pushNotifications != null)
            {
                foreach (Zenmetor.PushNotifications.PushNotifications.ILocalNotification notificationToCancel in localNotificationsToCancel)
                {
                    pushNotifications.CancelLocalNotification(notificationToCancel);
                }
            }
        }
    }

    /// <summary>
    /// Prioritys the based cancellation strategy.
    /// Finds if there is an existing scheduled local notification that has lower priority based on type, and
    /// swaps it with the new localNotificationToSchedule if it does not already exist. Otherwise, skips the
    /// localNotificationToSchedule because of a priority resolution.
    /// </summary>
    /// <param name="cancellationType">The type of local notification to cancel.</param>
    /// <param name="localNotificationToSchedule">Local notification to schedule.</param>
    void PriorityBasedCancellationStrategy(CancellationType cancellationType, Zenmetor.PushNotifications.PushNotifications.ILocalNotification localNotificationToSchedule)
    {
        // Exactly one notification is cancelled per swap, so after a swap the count stays at the
        // cap rather than dropping below it.
        Zenmetor.PushNotifications.PushNotifications.ILocalNotification lowestPriorityScheduledLocalNotification = null;

        switch (cancellationType)
        {
            case CancellationType.Hourly:
                lowestPriorityScheduledLocalNotification = GetLowestPriorityHourlyScheduledLocalNotification(localNotificationToSchedule.fireDate);
                break;
            case CancellationType.Daily:
                lowestPriorityScheduledLocalNotification = GetLowestPriorityDailyScheduledLocalNotification(localNotificationToSchedule.fireDate);
                break;
        }

        // Null here means no scheduled notification matched the hour or day. Because FullEnergy is
        // left out of the cap counts but not out of this search, a null result is only expected
        // when a cap is zero or below.
        if (lowestPriorityScheduledLocalNotification != null)
        {
            // note that the higher the priority constant, the higher the priority. Higher value priorities get scheduled over lower priorities.
            
            int localNotificationToSchedulePriority = GetPriority(localNotificationToSchedule);
            int lowestPriorityScheduledLocalNotificationPriority = GetPriority(lowestPriorityScheduledLocalNotification);

            // if the new notification we are trying to add has a greater priority than the scheduled one, we can cancel it
            if (localNotificationToSchedulePriority > lowestPriorityScheduledLocalNotificationPriority)
            {
                // The cancel comes before the schedule so the slot is freed first. If scheduling
                // failed afterwards, the cancelled notification would still be gone.
                CancelLocalNotification(lowestPriorityScheduledLocalNotification);
                ScheduleLocalNotification(localNotificationToSchedule);
            }
            else
            {
                string cancellationTypeString = string.Empty;
                switch (cancellationType)
                {
                    case CancellationType.Hourly:
                        cancellationTypeString = "hourly";
                        break;
                    case CancellationType.Daily:
                        cancellationTypeString = "daily";
                        break;
                }

                Debug.LogWarning("ScheduleLocalNotification | localNotificationToSchedule has lower/equal priority than the existing lowest-priority-" + cancellationTypeString + "-scheduled-local-notification. Skipping...");
            }
        }
        else
        {
            string cancellationTypeString = string.Empty;
            switch (cancellationType)
            {
                case CancellationType.Hourly:
                    cancellationTypeString = "Hourly";
                    break;
                case CancellationType.Daily:
                    cancellationTypeString = "Daily";
                    break;
            }

            Debug.LogError("ScheduleLocalNotification | lowestPriorityScheduledLocalNotification should not be null because there should be at least 1 scheduled local notification! Check GetLowestPriority" + cancellationTypeString + "ScheduledLocalNotification() for errors.");
        }
    }

    /// <summary>
    /// Schedules the local notification internally.
    /// </summary>
    /// <param name="localNotification">Local notification to schedule.</param>
    void ScheduleLocalNotification(Zenmetor.PushNotifications.PushNotifications.ILocalNotification localNotification)
    {
        // calculate the total seconds from now to schedule time
        TimeSpan scheduleTime = TimeSpan.FromTicks(localNotification.fireDate.Ticks) - TimeSpan.FromTicks(AppManager.Instance.StorageManager.CurrentDateTime().Ticks);
        // The cast truncates fractional seconds, so 29.9 s becomes 29 s. A delay over int.MaxValue
        // seconds would overflow.
        ANM_Wrapper.Instance.SendNotificationSecsFromNow((int)scheduleTime.TotalSeconds, localNotification.alertBody, string.Empty);
    }

    /// <summary>
    /// Cancels the local notification internally.
    /// </summary>
    /// <param name="localNotification">Local notification to cancel.</param>
    void CancelLocalNotification(Zenmetor.PushNotifications.PushNotifications.ILocalNotification localNotification)
    {
        Zenmetor.PushNotifications.PushNotifications pushNotifications = Zenmetor.PushNotifications.PushNotifications.GetInstance();
        pushNotifications.CancelLocalNotification(localNotification);
    }
    
    /// <summary>
    /// Gets the lowest priority hourly scheduled local notification.
    /// </summary>
    /// <returns>The lowest priority hourly scheduled local notification.</returns>
    /// <param name="date">The date we want to schedule in.</param>
    Zenmetor.PushNotifications.PushNotifications.ILocalNotification GetLowestPriorityHourlyScheduledLocalNotification(DateTime date)
    {
        return GetLowestPriorityLocalNotification(GetScheduledLocalNotificationsThatMatchHour(date));
    }

    /// <summary>
    /// Gets the lowest priority daily scheduled local notification.
    /// </summary>
    /// <returns>The lowest priority daily scheduled local notification.</returns>
    /// <param name="date">The date we want to schedule in.</param>
    Zenmetor.PushNotifications.PushNotifications.ILocalNotification GetLowestPriorityDailyScheduledLocalNotification(DateTime date)
    {
        return GetLowestPriorityLocalNotification(GetScheduledLocalNotificationsThatMatchDay(date));
    }

    /// <summary>
    /// Gets the lowest priority local notification.
    /// </summary>
    /// <returns>The lowest priority local notification.</returns>
    /// <param name="localNotifications">Local notifications.</param>
    Zenmetor.PushNotifications.PushNotifications.ILocalNotification GetLowestPriorityLocalNotification(Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] localNotifications)
    {
        Zenmetor.PushNotifications.PushNotifications.ILocalNotification lowestPriorityScheduledLocalNotification = null;
   
        // Starting at int.MaxValue means any real priority replaces it. With an empty or null
        // array the result stays null.
        int lowestPriorityScheduledLocalNotificationValue = int.MaxValue;
        int scheduledLocalNotificationValue = 0;
   
        if (localNotifications != null)
        {
            foreach (Zenmetor.PushNotifications.PushNotifications.ILocalNotification scheduledLocalNotification in localNotifications)
            {
                scheduledLocalNotificationValue = GetPriority(scheduledLocalNotification);
                // Strict less-than keeps the first notification found when several share the
                // lowest priority.
                if (scheduledLocalNotificationValue < lowestPriorityScheduledLocalNotificationValue)
                {
                    lowestPriorityScheduledLocalNotificationValue = scheduledLocalNotificationValue;
                    lowestPriorityScheduledLocalNotification = scheduledLocalNotification;
                }
            }
        }
   
        return lowestPriorityScheduledLocalNotification;
    }

    /// <summary>
    /// Gets the priority of a scheduled/cached local notification by first getting the type in userInfo.
    /// </summary>
    /// <returns>The priority.</returns>
    /// <param name="localNotification">Local notification.</param>
    int GetPriority(Zenmetor.PushNotifications.PushNotifications.ILocalNotification localNotification)
    {
        // int.MinValue is returned for foreign or unconfigured notifications, so they always lose
        // a priority comparison and are the first to be cancelled in a swap.
        int priorityValue = int.MinValue;

        LocalNotificationCreationData.LocalNotificationType localNotificationType = GetLocalNotificationType(localNotification);

        if (localNotificationType != LocalNotificationCreationData.LocalNotificationType.None)
        {
            LocalNotificationCreationData scheduledLocalNotificationCreationData = GetLocalNotificationCreationDataBasedOnType(localNotificationType);

            if (scheduledLocalNotificationCreationData != null)
            {
                priorityValue = scheduledLocalNotificationCreationData.Priority;
            }
        }
        else
        {
            Debug.LogWarning("GetPriority | LocalNotificationType of localNotification is None! Perhaps it was created by another 3rd party API.");
        }

        return priorityValue;
    }

    /// <summary>
    /// Creates the local notification to schedule.
    /// </summary>
    /// <returns>The local notification to schedule.</returns>
    /// <param name="localNotificationCreationData">Local notification creation data.</param>
    /// <param name="scheduleTime">Schedule time.</param>
    /// <param name="sourceData">Source data.</param>
    Zenmetor.PushNotifications.PushNotifications.ILocalNotification CreateLocalNotificationToSchedule(LocalNotificationCreationData localNotificationCreationData, DateTime scheduleTime, object sourceData)
    {
        Zenmetor.PushNotifications.PushNotifications.ILocalNotification localNotificationToSchedule = Zenmetor.PushNotifications.PushNotifications.GetInstance().CreateLocalNotification();
        localNotificationToSchedule.alertBody = localNotificationCreationData.CreateAlertBody(sourceData);

        // The wall-clock value is kept and only relabelled as UTC, with no conversion, so hour and
        // day matching still see the caller's clock values.
        if (scheduleTime.Kind != DateTimeKind.Utc)
        {
            scheduleTime = DateTime.SpecifyKind(scheduleTime, DateTimeKind.Utc);
        }

        localNotificationToSchedule.fireDate = scheduleTime;
        // The type is stored as a long in userInfo because that is the only way to recover it
        // later, when priority and duplicate checks read scheduled notifications back.
        localNotificationToSchedule.userInfo = new Dictionary<string, long>()
        {
            { USER_INFO_TYPE_KEY, Convert.ToInt64((int)localNotificationCreationData.Type) }
        };

        return localNotificationToSchedule;
    }

    #endregion

    #region Get LocalNotificationCreationData and LocalNotificationType

    /// <summary>
    /// Gets the local notification creation data based on type.
    /// </summary>
    /// <returns>The local notification creation data based on type.</returns>
    /// <param name="type">Type.</param>
    LocalNotificationCreationData GetLocalNotificationCreationDataBasedOnType(LocalNotificationCreationData.LocalNotificationType type)
    {
        LocalNotificationCreationData result = null;

        // The first matching entry wins, so if the configuration lists a type twice, the later
        // entries are ignored.
        result = AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationCreationObjects.Where( config => config.Type == type).FirstOrDefault();

        return result;
    }

    /// <summary>
    /// Gets the type of the local notification based on creation data in the localNotification userInfo.
    /// </summary>
    /// <returns>The local notification type.</returns>
    /// <param name="localNotification">Local notification.</param>
    LocalNotificationCreationData.LocalNotificationType GetLocalNotificationType(Zenmetor.PushNotifications.PushNotifications.ILocalNotification localNotification)
    {
        LocalNotificationCreationData.LocalNotificationType result = LocalNotificationCreationData.LocalNotificationType.None;

        if (localNotification.userInfo.Contains(USER_INFO_TYPE_KEY))
        {
            long enumType = Convert.ToInt64(localNotification.userInfo[USER_INFO_TYPE_KEY]);
            // The value is cast to the enum without a range check, so an out-of-range number
            // becomes an undefined enum value rather than None.
            int intType = (int) enumType;
            result = (LocalNotificationCreationData.LocalNotificationType) intType;
        }
        else
        {
            Debug.LogWarning("GetLocalNotificationType | Local Notification userInfo dictionary was not created by this scheduler! Perhaps it was created by another 3rd party API.");
        }

        return result;
    }
    
    #endregion

    #region Get Local Notification Queries

    /// <summary>
    /// Gets the scheduled local notifications that match LocalNotificationCreationData.LocalNotificationType.
    /// </summary>
    /// <returns>The scheduled local notifications that match type.</returns>
    /// <param name="type">Type.</param>
    Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] GetScheduledLocalNotificationsThatMatchType(LocalNotificationCreationData.LocalNotificationType type)
    {
        Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] result = null;
        Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] scheduledLocalNotifications = Zenmetor.PushNotifications.PushNotifications.GetInstance().GetScheduledLocalNotifications();

        if (scheduledLocalNotifications != null)
        {
            result = scheduledLocalNotifications.Where(i => GetLocalNotificationType(i) == type).ToArray();
        }

        return result;
    }

    /// <summary>
    /// Gets the scheduled local notifications that match day.
    /// </summary>
    /// <returns>The scheduled local notifications that match day.</returns>
    /// <param name="date">Local notification with year, month, and day used for query.</param>
    Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] GetScheduledLocalNotificationsThatMatchDay(DateTime date)
    {
        Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] result = null;
        Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] scheduledLocalNotifications = Zenmetor.PushNotifications.PushNotifications.GetInstance().GetScheduledLocalNotifications();

        if (scheduledLocalNotifications != null)
        {
            // Only year, month and day are compared, so the hour and minute of the query date are
            // ignored.
            result = scheduledLocalNotifications.Where(i => i.fireDate.Year == date.Year && i.fireDate.Month == date.Month && i.fireDate.Day == date.Day).ToArray();
        }

        return result;
    }

    /// <summary>
    /// Gets the scheduled local notifications that match day without LocalNotificationCreationData.LocalNotificationType.
    /// </summary>
    /// <returns>The scheduled local notifications that match day without type.</returns>
    /// <param name="date">Local notification with year, month, and day used for query.</param>
    /// <param name="type">Type.</param>
    Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] GetScheduledLocalNotificationsThatMatchDayWithoutType(DateTime date, LocalNotificationCreationData.LocalNotificationType type)
    {
        Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] result = null;
        Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] scheduledLocalNotifications = Zenmetor.PushNotifications.PushNotifications.GetInstance().GetScheduledLocalNotifications();

        if (scheduledLocalNotifications != null)
        {
            result = scheduledLocalNotifications.Where(i => i.fireDate.Year == date.Year && i.fireDate.Month == date.Month && i.fireDate.Day == date.Day && GetLocalNotificationType(i) != type).ToArray();
        }

        return result;
    }

    /// <summary>
    /// Gets the scheduled local notifications that match hour.
    /// </summary>
    /// <returns>The scheduled local notifications that match hour.</returns>
    /// <param name="date">Date.</param>
    Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] GetScheduledLocalNotificationsThatMatchHour(DateTime date)
    {
        Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] result = null;
        Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] scheduledLocalNotifications = GetScheduledLocalNotificationsThatMatchDay(date);

        if (scheduledLocalNotifications != null)
        {
            // This narrows the same-day list by clock hour, so 10:05 and 10:55 share an hour while
            // 10:55 and 11:05 do not.
            result = scheduledLocalNotifications.Where(i => i.fireDate.Hour == date.Hour).ToArray();
        }

        return result;
    }

    /// <summary>
    /// Gets the scheduled local notifications that match hour without type.
    /// </summary>
    /// <returns>The scheduled local notifications that match hour without type.</returns>
    /// <param name="date">Date.</param>
    /// <param name="type">Type.</param>
    Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] GetScheduledLocalNotificationsThatMatchHourWithoutType(DateTime date, LocalNotificationCreationData.LocalNotificationType type)
    {
        Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] result = null;
        Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] scheduledLocalNotifications = GetScheduledLocalNotificationsThatMatchDayWithoutType(date, type);

        if (scheduledLocalNotifications != null)
        {
            result = scheduledLocalNotifications.Where(i => i.fireDate.Hour == date.Hour).ToArray();
        }

        return result;
    }

    #endregion

    #region Scheduler Checks

    /// <summary>
    /// Reached max local notifications per hour based on scheduled/cached store.
    /// </summary>
    /// <returns><c>true</c>, if max local notifications per hour was reached, <c>false</c> otherwise.</returns>
    /// <param name="date">Date.</param>
    bool ReachedMaxLocalNotificationsPerHour(DateTime date)
    {
        bool result = false;

        // FullEnergy notifications are never counted toward the hourly cap, so they neither fill
        // it nor block other types.
        Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] scheduledLocalNotifications = GetScheduledLocalNotificationsThatMatchHourWithoutType(date, LocalNotificationCreationData.LocalNotificationType.FullEnergy);

        // A cap of zero or below reports the limit as reached even when nothing is scheduled.
        if (scheduledLocalNotifications != null && scheduledLocalNotifications.Length >= MaxLocalNotificationsPerHour)
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Reached max local notifications per day based on scheduled/cached store.
    /// </summary>
    /// <returns><c>true</c>, if max local notifications per day was reached, <c>false</c> otherwise.</returns>
    /// <param name="date">Date.</param>
    bool ReachedMaxLocalNotificationsPerDay(DateTime date)
    {
        bool result = false;

        // FullEnergy is excluded from the daily count as well, matching the hourly rule.
        Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] scheduledLocalNotifications = GetScheduledLocalNotificationsThatMatchDayWithoutType(date, LocalNotificationCreationData.LocalNotificationType.FullEnergy);

        if (scheduledLocalNotifications != null && scheduledLocalNotifications.Length >= MaxLocalNotificationsPerDay)
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Determines whether this instance is local notification scheduled the specified localNotification.
    /// </summary>
    /// <returns><c>true</c> if this instance is local notification scheduled the specified localNotification; otherwise, <c>false</c>.</returns>
    /// <param name="localNotification">Local notification.</param>
    bool IsLocalNotificationScheduled(Zenmetor.PushNotifications.PushNotifications.ILocalNotification localNotification)
    {
        bool result = false;

        Zenmetor.PushNotifications.PushNotifications.ILocalNotification[] scheduledLocalNotifications = Zenmetor.PushNotifications.PushNotifications.GetInstance().GetScheduledLocalNotifications();

        if (scheduledLocalNotifications != null)
        {
            foreach (Zenmetor.PushNotifications.PushNotifications.ILocalNotification scheduledLocalNotification in scheduledLocalNotifications)
            {
                if (LocalNotificationsAreEqual(localNotification, scheduledLocalNotification))
                {
                    result = true;
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Locals the notifications are equal.
    /// </summary>
    /// <returns><c>true</c> if this local notifications are equal the specified localNotificationA localNotificationB;
    /// otherwise, <c>false</c>.</returns>
    /// <param name="a">Local notification A.</param>
    /// <param name="b">Local notification B.</param>
    bool LocalNotificationsAreEqual(Zenmetor.PushNotifications.PushNotifications.ILocalNotification a, Zenmetor.PushNotifications.PushNotifications.ILocalNotification b)
    {
        if (a == null || b == null)
        {
            return false;
        }

        LocalNotificationCreationData.LocalNotificationType aType = GetLocalNotificationType(a);
        LocalNotificationCreationData.LocalNotificationType bType = GetLocalNotificationType(b);

        // Notifications without a readable type are never considered equal, so foreign
        // notifications never block scheduling.
        if (aType == LocalNotificationCreationData.LocalNotificationType.None || bType == LocalNotificationCreationData.LocalNotificationType.None)
        {
            return false;
        }

        if (a.fireDate == b.fireDate && aType == bType)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Determines whether local notifications safe zone can schedule the specified date.
    /// </summary>
    /// <returns><c>true</c> if the date is in safe schedule time range; otherwise, <c>false</c>.</returns>
    /// <param name="date">Date.</param>
    bool IsDateInSafeScheduleTimeRange(DateTime date)
    {
        return IsDateInTimeRange(date, SchedulerStartTime, SchedulerEndTime);
    }

    /// <summary>
    /// Determines whether the date is in time range the specified date startTime endTime.
    /// </summary>
    /// <returns><c>true</c> if the date is in time range; otherwise, <c>false</c>.</returns>
    /// <param name="date">Date.</param>
    /// <param name="startTime">Start time.</param>
    /// <param name="endTime">End time.</param>
    bool IsDateInTimeRange(DateTime date, TimeSpan startTime, TimeSpan endTime)
    {
        return IsDateInTimeRange(date.TimeOfDay, startTime, endTime);
    }

    /// <summary>
    /// Determines whether the date is in time range the specified date startTime endTime.
    /// </summary>
    /// <returns><c>true</c> if the date time is in time range; otherwise, <c>false</c>.</returns>
    /// <param name="dateTime">Date time.</param>
    /// <param name="startTime">Start time.</param>
    /// <param name="endTime">End time.</param>
    bool IsDateInTimeRange(TimeSpan dateTime, TimeSpan startTime, TimeSpan endTime)
    {
        bool result = false;

        // When the start is not after the end, the window is same-day and both ends are inclusive.
        // For example, 07:30 to 21:30 accepts exactly 21:30 but not 21:31.
        if (startTime <= endTime)
        {
            if (dateTime >= startTime && dateTime <= endTime)
            {
                result = true;
            }
        }
        else // overnight startTime endTime (e.g. 21:00 - 06:00)
        {
            // When the start is after the end, the window wraps past midnight. For example, 21:00
            // to 06:00 accepts 23:00 and 05:00 but rejects 12:00.
            if (dateTime >= startTime || dateTime <= endTime)
            {
                result = true;
            }
        }

        return result;
    }

    #endregion
}
