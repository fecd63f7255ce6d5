// Plain stand-in for the Android local-notifications plug-in: scheduling is printed, nothing is shown.
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, Clock, Heart, Message, Star }

    public static class NotificationManager
    {
        private static int lastId;

        public static int Send(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            lastId++;
            string when = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}",
                (int)delay.TotalHours, delay.Minutes, delay.Seconds);
            Console.WriteLine("[Notification] in " + when + " " + title + ": " + message);
            return lastId;
        }

        public static void CancelAll() => Console.WriteLine("[Notification] cancel all");
    }
}
