/*
 * Schedules, clears and cancels local notifications through the LocalNotifications service. It
 * sits behind a lazily created singleton that registers with the service once, on first access. A
 * schedule time is the current local time plus the given seconds, so 90 means a minute and a half
 * from now.
 */
using System;
using Services;

public class NotificationManager
{
    static NotificationManager gsSharedInstance;

    public static NotificationManager sharedInstance
    {
        get {
            if (gsSharedInstance == null) {
                gsSharedInstance = new NotificationManager();
                LocalNotifications.Register();
            }
            return gsSharedInstance;
        }
    }

    // notifications that came while the game runs are cleared
    public void Update()
    {
        LocalNotifications.ClearDelivered(DateTime.Now);
    }

    public void createLocalNotification(string text, int seconds)
    {
        LocalNotifications.Schedule(text, DateTime.Now.AddSeconds(seconds));
    }

    public void cancelLocalNotification()
    {
        LocalNotifications.CancelAll();
    }
}
