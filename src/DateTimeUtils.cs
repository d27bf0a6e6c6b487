using System;
using System.Globalization;

/// <summary>
/// Unix times in whole seconds (UTC unless named Local).
/// </summary>
public static class DateTimeUtils
{
    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static int GetCurrentTime()
    {
        return DateTimeToUnixTime(DateTime.UtcNow);
    }

    public static int GetCurrentTimeLocal()
    {
        return GetCurrentTime() + (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalSeconds;
    }

    public static long GetCurrentTimeInMs()
    {
        return (long)(DateTime.UtcNow - Epoch).TotalMilliseconds;
    }

    public static int DateTimeToUnixTime(DateTime dateTime)
    {
        if (dateTime.Kind == DateTimeKind.Local)
        {
            dateTime = dateTime.ToUniversalTime();
        }
        return (int)(dateTime - Epoch).TotalSeconds;
    }

    public static DateTime UnixTimeToDateTime(int unixTime)
    {
        return Epoch.AddSeconds(unixTime);
    }

    /// <summary>
    /// A server date string as unix time; empty or unreadable gives 0.
    /// </summary>
    public static int ParceDateString(string date)
    {
        DateTime dateTime;
        if (string.IsNullOrEmpty(date) || !DateTime.TryParse(date, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out dateTime))
        {
            return 0;
        }
        return DateTimeToUnixTime(DateTime.SpecifyKind(dateTime, DateTimeKind.Utc));
    }

    /// <summary>
    /// A date written as the number yyyyMMdd; 0 or an invalid number gives DateTime.MinValue.
    /// </summary>
    public static DateTime ParseIntDate(int date)
    {
        DateTime dateTime;
        return DateTime.TryParseExact(date.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime)
            ? dateTime
            : DateTime.MinValue;
    }
}
