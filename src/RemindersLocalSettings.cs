/*
 * Asset holding the serialized list of local reminders.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RemindersLocalSettings", menuName = "Scriptable Objects/Reminders")]
public class RemindersLocalSettings : ScriptableObject, IRemindersSettings
{
    [SerializeField]
    private Reminder[] _reminders;
}
