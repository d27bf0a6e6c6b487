/*
 * Hooks a static handler into Unity's log-message event when the singleton component wakes.
 */
using UnityEngine;

public class IOSLogs : MonoSingleton<IOSLogs>
{
    private void Awake()
    {
        Application.logMessageReceived += LogToiOS;
    }

    public static void LogToiOS(string logString, string stackTrace, LogType type)
    {
    }
}
