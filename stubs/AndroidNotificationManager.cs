// Stand-in for the Android notification plugin, which can't run off a phone: it keeps each
// scheduled local notification with a new id, drops them all on cancel, and prints each call.
using System;
using System.Collections.Generic;

public class AndroidNotificationManager
{
    public static AndroidNotificationManager instance = new AndroidNotificationManager();

    public List<Notification> pending = new List<Notification>();
    int lastId;

    public class Notification
    {
        public int id;
        public string title;
        public string message;
        public int seconds;
    }

    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        Notification notification = new Notification();
        notification.id = ++lastId;
        notification.title = title;
        notification.message = message;
        notification.seconds = seconds;
        pending.Add(notification);
        Console.WriteLine("notification " + lastId + " in " + seconds + " s: " + title + ": " + message);
        return lastId;
    }

    public void CancelAllLocalNotifications()
    {
        pending.Clear();
        Console.WriteLine("notifications cancelled");
    }
}
