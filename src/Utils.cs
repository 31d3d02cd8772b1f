using System;

public static class Utils
{
    /// <summary>
    /// Whole seconds since 1970-01-01 UTC; appended to URLs so each request bypasses caches.
    /// </summary>
    public static long SecondsSinceEpoch()
    {
        return DateUtils.ToUnixTimestamp(DateTime.UtcNow);
    }
}
