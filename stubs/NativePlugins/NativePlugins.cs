// Stand-in for the Voxel Busters native plugins (VoxelBusters.NativePlugins, NPBinding): the
// device's notification centre, which keeps each scheduled local notification until cancelled.
using System;
using System.Collections;
using System.Collections.Generic;
using VoxelBusters.NativePlugins;

namespace VoxelBusters.NativePlugins
{
	[Flags]
	public enum NotificationType { Badge = 1, Sound = 2, Alert = 4 }

	public enum eNotificationRepeatInterval { NONE }

	public class CrossPlatformNotification
	{
		public class iOSSpecificProperties
		{
			public string AlertAction { get; set; }
			public bool HasAction { get; set; }
		}

		public class AndroidSpecificProperties
		{
			public string ContentTitle { get; set; }
			public string TickerText { get; set; }
			public string LargeIcon { get; set; }
		}

		public string AlertBody { get; set; }
		public DateTime FireDate { get; set; }
		public eNotificationRepeatInterval RepeatInterval { get; set; }
		public IDictionary UserInfo { get; set; }
		public iOSSpecificProperties iOSProperties { get; set; }
		public AndroidSpecificProperties AndroidProperties { get; set; }
	}

	public class NotificationService
	{
		readonly List<CrossPlatformNotification> scheduled = new List<CrossPlatformNotification>();

		/// <summary>What is scheduled on the device now, in the order it was scheduled.</summary>
		public IReadOnlyList<CrossPlatformNotification> ScheduledNotifications => scheduled;

		public void RegisterNotificationTypes(NotificationType _type)
		{
		}

		/// <summary>Returns the new notification's id.</summary>
		public string ScheduleLocalNotification(CrossPlatformNotification _notification)
		{
			scheduled.Add(_notification);
			return scheduled.Count.ToString();
		}

		public void CancelAllLocalNotification()
		{
			scheduled.Clear();
		}
	}
}

public static class NPBinding
{
	public static NotificationService NotificationService { get; } = new NotificationService();
}
