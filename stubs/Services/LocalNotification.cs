// Stand-in for the device's local notifications: takes the schedule and posts nothing.
using System;

public static class LocalNotification
{
    public const string LOCAL_NOTIFICATION_FILE_NAME = "local_notification_file";

    public static void RemoveAllPushNotification()
    {
    }

    public static void AddPushNotification(DateTime date, string title, string key)
    {
    }
}
