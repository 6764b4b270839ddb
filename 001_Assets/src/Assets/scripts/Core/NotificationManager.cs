using System;
using Services;

// Local notifications of the device (the idols-restored reminder).
public class NotificationManager
{
    static NotificationManager msSharedInstance;

    public static NotificationManager sharedInstance
    {
        get {
            if (msSharedInstance == null) {
                msSharedInstance = new NotificationManager();
                LocalNotifications.Register();
            }
            return msSharedInstance;
        }
    }

    // notifications that came while the game runs are cleared
    public virtual void Update()
    {
        LocalNotifications.ClearDelivered(DateTime.Now);
    }

    public virtual void createLocalNotification(string text, int seconds)
    {
        LocalNotifications.Schedule(text, DateTime.Now.AddSeconds(seconds));
    }

    public virtual void cancelLocalNotification()
    {
        LocalNotifications.CancelAll();
    }
}
