using System;
using System.Collections;
using System.Collections.Generic;
using VoxelBusters.NativePlugins;

/// <summary>
/// Class that manages whatever happens with local notifications. Everything is scheduled locally on the device.
/// </summary>
public static class GameNotifications
{
	public static bool AllowNotifications = true;

	/// <summary>
	/// Create all the necessary notifications
	/// </summary>
	public static void CreateNotifications()
	{
		string title = I2.Loc.LocalizationManager.GetTranslation("PushNotifications/$title");

		//clear previous ones
		ClearNotifications();

		if(AllowNotifications && LocalNotification.SystemsNotificationsEnabled)
		{
			//tick for free gift
			TimeSpan hoursTillFreeGift = GiftSpawner.HoursTillFreeGift[GiftSpawner.Instance.FreeGiftWaitTier] - (DateTime.UtcNow - GiftSpawner.Instance.TimeSinceLastFreeGift);
			// Only schedule when more than a minute remains, which also skips negative or overdue
			// spans.
			if(hoursTillFreeGift.TotalMinutes > 1)
			{
				LocalNotification.SendNotification(hoursTillFreeGift, title, I2.Loc.LocalizationManager.GetTranslation("PushNotifications/$gift_1"));
				// Follow-up reminders one day and three days after the gift becomes available.
				LocalNotification.SendNotification(hoursTillFreeGift.Add(new TimeSpan(1, 0, 0, 0)), title, I2.Loc.LocalizationManager.GetTranslation("PushNotifications/$gift_2"));
				LocalNotification.SendNotification(hoursTillFreeGift.Add(new TimeSpan(3, 0, 0, 0)), title, I2.Loc.LocalizationManager.GetTranslation("PushNotifications/$gift_3"));
			}

			//tick for super attacks
			if(PlayerManager.IsSuperAttackUnlocked(SuperAttack.TornadoTrio))
			{
				RechargableRealTimeTimer timer = PlayerManager.GetSuperAttackHandle(SuperAttack.TornadoTrio);
				if(timer != null)
				{
					// Same one minute threshold as the gift; follow-ups come two and four days
					// after recharge.
					if(timer.TimeRemaining.TotalMinutes > 1)
					{
						LocalNotification.SendNotification(timer.TimeRemaining, title, I2.Loc.LocalizationManager.GetTranslation("PushNotifications/$tornado_trio_1"));
						LocalNotification.SendNotification(timer.TimeRemaining.Add(new TimeSpan(2, 0, 0, 0)), title, I2.Loc.LocalizationManager.GetTranslation("PushNotifications/$tornado_trio_2"));
						LocalNotification.SendNotification(timer.TimeRemaining.Add(new TimeSpan(4, 0, 0, 0)), title, I2.Loc.LocalizationManager.GetTranslation("PushNotifications/$tornado_trio_3"));
					}
				}
			}

			if(PlayerManager.IsSuperAttackUnlocked(SuperAttack.BlissBlitz))
			{
				RechargableRealTimeTimer timer = PlayerManager.GetSuperAttackHandle(SuperAttack.BlissBlitz);
				if(timer != null)
				{
					if(timer.TimeRemaining.TotalMinutes > 1)
					{
						LocalNotification.SendNotification(timer.TimeRemaining, title, I2.Loc.LocalizationManager.GetTranslation("PushNotifications/$blisstina_blitz_1"));
						LocalNotification.SendNotification(timer.TimeRemaining.Add(new TimeSpan(2, 0, 0, 0)), title, I2.Loc.LocalizationManager.GetTranslation("PushNotifications/$blisstina_blitz_2"));
						LocalNotification.SendNotification(timer.TimeRemaining.Add(new TimeSpan(4, 0, 0, 0)), title, I2.Loc.LocalizationManager.GetTranslation("PushNotifications/$blisstina_blitz_3"));
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears all notifications
	/// </summary>
	public static void ClearNotifications()
	{
		LocalNotification.CancelAllNotifications();
	}
}

/// <summary>
/// Wrapper for local notifications so we don't need to set repeatInterval everytime someone use it.
/// </summary>
static class LocalNotification
{
	/// <summary>
	/// Runs once before the first member use, so alert, badge and sound types are registered before
	/// any notification is scheduled.
	/// </summary>
	static LocalNotification()
	{
		NPBinding.NotificationService.RegisterNotificationTypes(VoxelBusters.NativePlugins.NotificationType.Alert |
		                                                         VoxelBusters.NativePlugins.NotificationType.Badge |
		                                                         VoxelBusters.NativePlugins.NotificationType.Sound);
	}

	/// <summary>
	/// Gets a value indicating in this session whether systems notifications are enabled (always true)
	/// </summary>
	/// <value><c>true</c> if systems notifications enabled; otherwise, <c>false</c>.</value>
	public static bool SystemsNotificationsEnabled
	{
		get
		{
			// Always true, so AllowNotifications is the only switch that gates scheduling.
			return true;
		}
	}
	/// <summary>
	/// Sends a notification.
	/// </summary>
	/// <param name="_delay">Delay before the local notification is shown.</param>
	/// <param name="_title">Title.</param>
	/// <param name="_message">Message.</param>
	public static void SendNotification(TimeSpan _delay, string _title, string _message)
	{
		IDictionary pDict     = new Dictionary<string, string>();
		pDict["data"] = string.Empty;
		VoxelBusters.NativePlugins.CrossPlatformNotification.iOSSpecificProperties iosProp = new VoxelBusters.NativePlugins.CrossPlatformNotification.iOSSpecificProperties();
		iosProp.HasAction = true;
		iosProp.AlertAction = _title;

		VoxelBusters.NativePlugins.CrossPlatformNotification.AndroidSpecificProperties androidProp = new VoxelBusters.NativePlugins.CrossPlatformNotification.AndroidSpecificProperties();
		androidProp.ContentTitle = _title;
		androidProp.TickerText = "ticker";
		androidProp.LargeIcon = "SH_Android_Icon_NoteBig.png";

		VoxelBusters.NativePlugins.CrossPlatformNotification notification = new VoxelBusters.NativePlugins.CrossPlatformNotification();
		notification.AlertBody = _message;
		// The delay is relative, so it is added to local time; a 90 minute delay at 10:00 fires at
		// 11:30.
		notification.FireDate = DateTime.Now.AddSeconds(_delay.TotalSeconds);
		// NONE makes each notification fire once; repeats are instead spelled out as separate
		// calls with larger delays.
		notification.RepeatInterval = VoxelBusters.NativePlugins.eNotificationRepeatInterval.NONE;
		notification.UserInfo = pDict; 
		notification.iOSProperties = iosProp;
		notification.AndroidProperties = androidProp;

		NPBinding.NotificationService.ScheduleLocalNotification(notification);
	}

	/// <summary>
	/// Cancels all local notifications.
	/// </summary>
	public static void CancelAllNotifications()
	{
		// Cancel all local notifications
		NPBinding.NotificationService.CancelAllLocalNotification();
	}

}
