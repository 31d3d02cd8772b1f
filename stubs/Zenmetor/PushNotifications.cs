// Stands in for the maker's push/local notifications plugin (Zenmetor.PushNotifications): keeps
// the app badge number; reports and cancels the device's list of scheduled local notifications, the one
// ANM_Wrapper schedules into (this machine shows none).
using System;
using System.Collections;
using System.Linq;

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

		ILocalNotification lastMade;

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
			return lastMade = new LocalNotification { userInfo = new Hashtable() };
		}

		/// <summary>What a notification ANM_Wrapper schedules is reported as: the one last made here when it has that
		/// text (it keeps its fire date and user info), else one of that text and time.</summary>
		internal ILocalNotification Made(string message, DateTime fireTime)
		{
			if (lastMade != null && lastMade.alertBody == message)
			{
				return lastMade;
			}
			return new LocalNotification { alertBody = message, fireDate = fireTime, userInfo = new Hashtable() };
		}

		public ILocalNotification[] GetScheduledLocalNotifications()
		{
			return ANM_Wrapper.Instance.Scheduled.Select(n => n.Local).ToArray();
		}

		public void CancelLocalNotification(ILocalNotification notification)
		{
			ANM_Wrapper.Instance.Scheduled.RemoveAll(n => n.Local == notification);
		}
	}
}
