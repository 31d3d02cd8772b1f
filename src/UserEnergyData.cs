/*
 * Tracks a regenerating energy count. EnergyLevel and EnergyTime are only brought up to date
 * lazily: each query and spend first calls UpdateEnergyLevel, which credits every whole
 * EnergyTimeSec interval elapsed since EnergyTime, capped at EnergyMax from MiscGameConfig.
 * Spending or adding single energy cancels and reschedules the FullEnergy local notification,
 * while RefillAll only cancels it. All config, clock and scheduler access goes through the
 * AppManager singleton's StorageManager.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// Stores data about user's inventory of energy chits.
/// </summary>
[Serializable]
[XmlType("UserEnergyData")]
public class UserEnergyData : Serializable<UserEnergyData>
{
	/// <summary>
	/// Stored count as of the last update; reading the field directly skips any refills that have
	/// come due since then.
	/// </summary>
	[XmlAttribute("EnergyLevel")]
	public int EnergyLevel;
	/// <summary>
	/// Start of the refill interval now running; it only matters while EnergyLevel is below
	/// EnergyMax.
	/// </summary>
	[XmlAttribute("EnergyTime")]
	public DateTime EnergyTime;
	
	
	/// <summary>
	/// Parameterless constructor for deserialization.
	/// </summary>
	public UserEnergyData()
	{
		EnergyLevel = 0;
		EnergyTime = DateTime.MinValue;
	}
	
	
	public int GetCurrentEnergy()
	{
		UpdateEnergyLevel();
		return EnergyLevel;
	}
	
	public bool IsFull()
	{
		UpdateEnergyLevel();
		MiscGameConfig miscGameConfig = AppManager.Instance.StorageManager.Configuration.MiscGameConfig;
		return EnergyLevel == miscGameConfig.EnergyMax;
	}
	
	public bool IsEmpty()
	{
		UpdateEnergyLevel();
		return EnergyLevel == 0;
	}
	
	/// <summary>
	/// Time until the next single refill is EnergyTime + EnergyTimeSec − now, e.g. interval 600 s,
	/// EnergyTime 10:00:00 and now 10:04:00 give 6 minutes.
	/// </summary>
	public TimeSpan GetCurrentTimeLeft()
	{
		UpdateEnergyLevel();
		MiscGameConfig miscGameConfig = AppManager.Instance.StorageManager.Configuration.MiscGameConfig;
		if (EnergyLevel == miscGameConfig.EnergyMax) {
			return TimeSpan.Zero;
		}
		DateTime currentDateTimeWithMinValue = AppManager.Instance.StorageManager.CurrentDateTimeWithMinValue();
		if (currentDateTimeWithMinValue != DateTime.MinValue) {
			return EnergyTime.AddSeconds(miscGameConfig.EnergyTimeSec).Subtract(currentDateTimeWithMinValue);
		}
		// When the clock is unknown, this evaluates to a whole interval of EnergyTimeSec seconds.
		return DateTime.MinValue.AddSeconds(miscGameConfig.EnergyTimeSec).Subtract(DateTime.MinValue);
	}
	
	public string GetCurrentTimeLeftString()
	{
		TimeSpan currentTimeLeft = GetCurrentTimeLeft();
		// Minutes are not wrapped into hours, so 6 min 5 s shows "6:05" and 75 min shows "75:00".
		return string.Format("{0}:{1:00}", (int)currentTimeLeft.TotalMinutes, currentTimeLeft.Seconds);
	}
	
	/// <summary>
	/// Returns false and spends nothing when fewer than count units are available after pending
	/// refills.
	/// </summary>
	public bool UseEnergy( int count = 1 )
	{
		UpdateEnergyLevel();
		if (EnergyLevel >= count) {
			MiscGameConfig miscGameConfig = AppManager.Instance.StorageManager.Configuration.MiscGameConfig;
			// The refill timer only runs below max, so spending from a full bar starts a new
			// interval now; spending while already below max keeps EnergyTime so partial progress
			// still counts.
			if (EnergyLevel == miscGameConfig.EnergyMax) {
				EnergyTime = AppManager.Instance.StorageManager.CurrentDateTimeWithMinValue();
			}
			EnergyLevel -= count;
			// Cancel before scheduling so only one FullEnergy notification, based on the new time
			// to full, stays pending.
			AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.
				CancelAllScheduledLocalNotificationsOfType(LocalNotificationCreationData.LocalNotificationType.FullEnergy);
			ScheduleNotifications();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Adds one unit without touching EnergyTime, keeping progress on the running interval; does
	/// nothing at max.
	/// </summary>
	public void RefillOneEnergy()
	{
		UpdateEnergyLevel();
		MiscGameConfig miscGameConfig = AppManager.Instance.StorageManager.Configuration.MiscGameConfig;
		if (EnergyLevel < miscGameConfig.EnergyMax) {
			EnergyLevel++;
			AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.
				CancelAllScheduledLocalNotificationsOfType(LocalNotificationCreationData.LocalNotificationType.FullEnergy);
			ScheduleNotifications();
		}
	}
	
	void ScheduleNotifications()
	{
		DateTime sendTime = AppManager.Instance.StorageManager.CurrentDateTime().Add(GetTimeToFullEnergy());
	    UserData userData = AppManager.Instance.StorageManager.UserData;
	    PrimeEventConfig eventConfig = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetByID(userData.PrimeEventData.PrimeEventID);
		// CompareTo returning −1 means the send time is strictly earlier than the current prime
		// event's end date; otherwise no notification is scheduled.
		if (sendTime.CompareTo(eventConfig.EventEndDate) == -1) {
			AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.
			ScheduleLocalNotification(LocalNotificationCreationData.LocalNotificationType.FullEnergy, sendTime);
		}
	}
	
	/// <summary>
	/// Adds time left for the next refill to the remaining refills times the interval, e.g. max 5,
	/// energy 2, interval 600 s, 240 s left: 5 − 2 − 1 = 2 refills, 2 × 600 + 240 = 1440 s.
	/// </summary>
	private TimeSpan GetTimeToFullEnergy()
	{
		
		//	Calculate the time until the user would be at full energy.
		int energyRefillsNeeded = AppManager.Instance.StorageManager.Configuration.MiscGameConfig.EnergyMax - GetCurrentEnergy() - 1;
		TimeSpan timeLeftUntilNextRefill = GetCurrentTimeLeft();
		TimeSpan totalTimeUntilFull = timeLeftUntilNextRefill.Add(TimeSpan.FromSeconds(AppManager.Instance.StorageManager.Configuration.MiscGameConfig.EnergyTimeSec * energyRefillsNeeded));
		
		return totalTimeUntilFull;
	}
	
	/// <summary>
	/// Sets max directly without applying pending refills or changing EnergyTime; EnergyTime is
	/// reset the next time energy is spent from full.
	/// </summary>
	public void RefillAll()
	{
		MiscGameConfig miscGameConfig = AppManager.Instance.StorageManager.Configuration.MiscGameConfig;
		EnergyLevel = miscGameConfig.EnergyMax;
		AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.
		CancelAllScheduledLocalNotificationsOfType(LocalNotificationCreationData.LocalNotificationType.FullEnergy);
	}
	
	private void UpdateEnergyLevel()
	{
		//	Update the energyLevel to include any refills that could have happened
		//	since the last time the EnergyLevel was updated.
		MiscGameConfig miscGameConfig = AppManager.Instance.StorageManager.Configuration.MiscGameConfig;
		// Skipped at full energy and for a non-positive interval, which also keeps the division
		// and modulo below away from zero.
		if (EnergyLevel < miscGameConfig.EnergyMax && miscGameConfig.EnergyTimeSec > 0) 
		{
			double secondsSinceLastEnergyTime;
			DateTime currentDateTimeWithMinValue = AppManager.Instance.StorageManager.CurrentDateTimeWithMinValue();
			bool isCurrentTimeKnown = currentDateTimeWithMinValue != DateTime.MinValue;
			if (isCurrentTimeKnown) {
				secondsSinceLastEnergyTime = (currentDateTimeWithMinValue.Subtract(EnergyTime)).TotalSeconds;
			} else {
				// Since EnergyTimeSec is positive here, −1 never passes the refill test, so no
				// energy is added while the clock is unknown.
				secondsSinceLastEnergyTime = -1;
			}
			
			if (secondsSinceLastEnergyTime >= miscGameConfig.EnergyTimeSec) {
				// As long as we have the current time, we'll refill.
				EnergyLevel += (int)(secondsSinceLastEnergyTime / miscGameConfig.EnergyTimeSec);
				if (EnergyLevel > miscGameConfig.EnergyMax) {
					EnergyLevel = miscGameConfig.EnergyMax;
				}
				if (isCurrentTimeKnown) {
					// The remainder keeps partial progress: 1500 s elapsed with a 600 s interval
					// adds 2 units, and EnergyTime becomes now − 300 s, so the next refill is 300
					// s away.
					double timeRemainder = secondsSinceLastEnergyTime % miscGameConfig.EnergyTimeSec;
					EnergyTime = currentDateTimeWithMinValue.AddSeconds(-timeRemainder);
				}
			}
		}
	}
}
