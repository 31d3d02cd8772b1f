using System;

public static class DateUtils
{
    static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Whole seconds from 1970-01-01 to the date. A local date is converted to UTC first; any
    /// other date (server time) is taken as UTC already.
    /// </summary>
    public static long ToUnixTimestamp(DateTime date)
    {
        if (date.Kind == DateTimeKind.Local)
        {
            date = date.ToUniversalTime();
        }
        return (date.Ticks - Epoch.Ticks) / TimeSpan.TicksPerSecond;
    }
}
