/*
 * Schedules local Android notifications that remind the player to collect coins at 4, 8 and 11
 * hours after the call (14400, 28800 and 39600 seconds), with coinValue inserted into the text.
 * Each reminder has its own Id, 1 to 3, so all three can be pending together, and CancelAll clears
 * them through the same manager. Instance is assigned in Start with no duplicate check, so callers
 * reach whichever instance started last.
 */
using Assets.SimpleAndroidNotifications;
using UnityEngine;

public class Notification : MonoBehaviour
{

    public static Notification Instance { get; set; }

    private void Start()
    {
        Instance = this;
    }

    public void ScheduleNotification4hr(string coinValue)
    {

        // Color32 takes 0–255 channel bytes, while the later reminders pass 0–1 floats to Color,
        // giving each reminder its own icon tint.
        NotificationParams notificationParams = new NotificationParams
        {
            Id = 1,
            Delay = System.TimeSpan.FromSeconds(14400),
            Title = "SPS Fidget Spinner",
            Message = "Collect your "+ coinValue + " coins",
            Ticker = "You received "+ coinValue + " coins",
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Event,
            SmallIconColor = new Color32(68, 135, 255, 255),
            LargeIcon = "app_icon"
        };

        NotificationManager.SendCustom(notificationParams);
    }

    public void ScheduleNotification8hr(string coinValue)
    {

        NotificationParams notificationParams = new NotificationParams
        {
            Id = 2,
            Delay = System.TimeSpan.FromSeconds(28800),
            Title = "SPS Fidget Spinner",
            Message = "Collect your "+ coinValue + " coins",
            Ticker = "You received "+coinValue + " coins",
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Event,
            SmallIconColor = new Color(1, 0.4f, 0, 1),
            LargeIcon = "app_icon"
        };

        NotificationManager.SendCustom(notificationParams);
    }

    public void ScheduleNotification11hr(string coinValue)
    {

        NotificationParams notificationParams = new NotificationParams
        {
            Id = 3,
            Delay = System.TimeSpan.FromSeconds(39600),
            Title = "SPS Fidget Spinner",
            Message = "Hurry Up! Collect your "+ coinValue + " coins",
            Ticker = "You received "+ coinValue + " coins",
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Event,
            SmallIconColor = new Color(1, 0.2f, 0, 1),
            LargeIcon = "app_icon"
        };

        NotificationManager.SendCustom(notificationParams);

    }

    public void CancelAll()
    {
        NotificationManager.CancelAll();
    }
}
