/*
 * Schedules local Android reminders with the SimpleAndroidNotifications plugin:
 * RegisterNotification calls the plugin's CancelAll, then queues one white bell notification each
 * at 24, 48 and 72 hours.
 */
using Assets.SimpleAndroidNotifications;
using System;
using UnityEngine;

public class NotificationManager
{
	public static void InitNotification()
	{
	}

	public static void RegisterNotification()
	{
		Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
		SetNotification(24);
		SetNotification(48);
		SetNotification(72);
	}

	private static void SetNotification(int hours)
	{
		Assets.SimpleAndroidNotifications.NotificationManager.Send(TimeSpan.FromHours(hours), "Cube Debris", LanguageManager.GetNorificationMessage(), new Color(1f, 1f, 1f), NotificationIcon.Bell);
	}

	public static void ClearNotification()
	{
	}
}
