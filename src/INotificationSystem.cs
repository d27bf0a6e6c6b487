/// <summary>
/// Registers for, cancels and schedules local notifications.
/// </summary>
public interface INotificationSystem
{
    void RegisterForNotifications();
    void CancelAllLocalNotifications();
    void ScheduleLocalNotification(LocalNotification localNotification);
}
