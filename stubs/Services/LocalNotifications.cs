// Stands in for the device's local notifications: keeps the scheduled ones (text and fire time), shows none.
using System;
using System.Collections.Generic;

namespace Services
{
    public class LocalNotification
    {
        public string Text;
        public DateTime FireDate;
    }

    public static class LocalNotifications
    {
        public static bool Registered;
        public static readonly List<LocalNotification> Scheduled = new List<LocalNotification>();

        public static void Register()
        {
            Registered = true;
        }

        public static void Schedule(string text, DateTime fireDate)
        {
            Scheduled.Add(new LocalNotification { Text = text, FireDate = fireDate });
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
        }

        // notifications whose time has come are delivered and leave the list; returns how many
        public static int ClearDelivered(DateTime now)
        {
            return Scheduled.RemoveAll(n => n.FireDate <= now);
        }

        public static void Reset()
        {
            Registered = false;
            Scheduled.Clear();
        }
    }
}
