using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The device's local notifications: keeps each one scheduled until they are cancelled and hands it
/// to the game's Android plugin, which has the device show it at its time.
/// </summary>
public class AndroidNotificationSystem : INotificationSystem
{
    private const string PluginClass = "com.braredex.suncity.mainnative.MainNative";
    private const string DefaultChannel = "Default";

    private readonly List<LocalNotification> _scheduled = new List<LocalNotification>();

    public void RegisterForNotifications()
    {
        new AndroidJavaObject(PluginClass).Call("createNotificationChannel", DefaultChannel, DefaultChannel);
    }

    public void CancelAllLocalNotifications()
    {
        _scheduled.Clear();
        new AndroidJavaObject(PluginClass).Call("cancelAllNotifications");
    }

    public void ScheduleLocalNotification(LocalNotification localNotification)
    {
        _scheduled.Add(localNotification);
        // Its place in the list is its id: a notification of the same id would replace it on the device.
        new AndroidJavaObject(PluginClass).Call("scheduleNotification", _scheduled.Count, localNotification.Title, localNotification.Text,
            localNotification.FireTime, localNotification.ChannelId ?? DefaultChannel, localNotification.ChannelName ?? DefaultChannel);
        Debug.Log(string.Format("Local notification '{0}' at {1}: {2}", localNotification.Tag, localNotification.FireTime, localNotification.Title));
    }
}
