// Stands in for the maker's push/local notifications plugin (Zenmetor.PushNotifications): keeps
// the app badge number and the list of scheduled local notifications (this machine shows none).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zenmetor.PushNotifications
{
	public class PushNotifications
	{
		public interface ILocalNotification
		{
			string alertBody { get; set; }
			DateTime fireDate { get; set; }
			IDictionary userInfo { get; set; }
		}

		class LocalNotification : ILocalNotification
		{
			public string alertBody { get; set; }
			public DateTime fireDate { get; set; }
			public IDictionary userInfo { get; set; }
		}

		static PushNotifications instance;

		readonly List<ILocalNotification> scheduled = new List<ILocalNotification>();

		public static PushNotifications GetInstance()
		{
			if (instance == null)
			{
				instance = new PushNotifications();
			}
			return instance;
		}

		/// <summary>The app's badge number; -1 (or 0) clears it.</summary>
		public int BadgeNumber { get; private set; }

		public void SetBadgeNumber(int number)
		{
			BadgeNumber = number;
		}

		public ILocalNotification CreateLocalNotification()
		{
			return new LocalNotification { userInfo = new Hashtable() };
		}

		public ILocalNotification[] GetScheduledLocalNotifications()
		{
			return scheduled.ToArray();
		}

		public void CancelLocalNotification(ILocalNotification notification)
		{
			scheduled.Remove(notification);
		}
	}
}
