// Stands in for the maker's Android local-notification manager wrapper (ANM_Wrapper): keeps the device's one list
// of scheduled local notifications, with their fire times (PushNotifications reports and cancels from the same
// list), and whether notifications are enabled. This machine shows none.
using System;
using System.Collections.Generic;
using Zenmetor.PushNotifications;

public class ANM_Wrapper
{
	public class Notification
	{
		public DateTime FireTime;
		public string Message;
		public string Data;
		/// <summary>How PushNotifications reports it.</summary>
		internal PushNotifications.ILocalNotification Local;
	}

	static ANM_Wrapper instance;

	public static ANM_Wrapper Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ANM_Wrapper();
			}
			return instance;
		}
	}

	public bool Enable;

	/// <summary>Scheduled notifications, in the order they were sent.</summary>
	public readonly List<Notification> Scheduled = new List<Notification>();

	public void SendNotificationSecsFromNow(int seconds, string message, string data)
	{
		DateTime fireTime = DateTime.UtcNow.AddSeconds(seconds);
		Scheduled.Add(new Notification { FireTime = fireTime, Message = message, Data = data, Local = PushNotifications.GetInstance().Made(message, fireTime) });
	}

	/// <summary>Clears the notifications already shown: those whose time has come.</summary>
	public void ClearActive()
	{
		DateTime now = DateTime.UtcNow;
		Scheduled.RemoveAll(n => n.FireTime <= now);
	}

	public void ClearScheduled()
	{
		Scheduled.Clear();
	}
}
