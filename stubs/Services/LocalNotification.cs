// Stand-in for the device's local notifications: keeps the schedule (date, key) instead of posting it.
using System;
using System.Collections.Generic;

public static class LocalNotification
{
    public const string LOCAL_NOTIFICATION_FILE_NAME = "local_notification_file";

    public static List<KeyValuePair<DateTime, string>> Scheduled = new List<KeyValuePair<DateTime, string>>();

    public static void RemoveAllPushNotification()
    {
        Scheduled.Clear();
    }

    public static void AddPushNotification(DateTime date, string title, string key)
    {
        Scheduled.Add(new KeyValuePair<DateTime, string>(date, key));
    }
}
