using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The device's local notifications: keeps what is scheduled, one notification per tag, until it
/// is cancelled.
/// </summary>
public class AndroidNotificationSystem : INotificationSystem
{
    private readonly List<LocalNotification> _scheduled = new List<LocalNotification>();

    public void RegisterForNotifications()
    {
    }

    public void CancelAllLocalNotifications()
    {
        _scheduled.Clear();
    }

    public void ScheduleLocalNotification(LocalNotification localNotification)
    {
        _scheduled.RemoveAll(x => x.Tag == localNotification.Tag);
        _scheduled.Add(localNotification);
        Debug.Log(string.Format("Local notification '{0}' at {1}: {2}", localNotification.Tag, localNotification.FireTime, localNotification.Title));
    }
}
