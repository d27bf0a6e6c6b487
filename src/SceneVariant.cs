/*
 * Named time window; IsActive is true while the current local time lies between start and end,
 * inclusive.
 */
using System;

[Serializable]
public class SceneVariant
{
    public string name;
    public int startTime;
    public int endTime;
    
    public bool IsActive()
    {
        var timestamp = DateTimeUtils.GetCurrentTimeLocal();
        return timestamp >= startTime && timestamp <= endTime;
    }
}
