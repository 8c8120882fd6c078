// Stand-in for the Android notifications plug-in (Assets.SimpleAndroidNotifications): it keeps the
// scheduled notifications and prints each; CancelAll clears them and says how many.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Event }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound;
        public bool Vibrate;
        public bool Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
    }

    public static class NotificationManager
    {
        static readonly List<NotificationParams> scheduled = new List<NotificationParams>();

        /// <summary>
        /// Nothing appears after Delay here: the notification is only listed and printed, while the
        /// plug-in schedules an Android notification.
        /// </summary>
        public static void SendCustom(NotificationParams notificationParams)
        {
            scheduled.Add(notificationParams);
            Console.WriteLine($"notification {notificationParams.Id} in {notificationParams.Delay}: {notificationParams.Title}: {notificationParams.Message}");
        }

        public static void CancelAll()
        {
            Console.WriteLine($"notifications cancelled: {scheduled.Count}");
            scheduled.Clear();
        }
    }
}
