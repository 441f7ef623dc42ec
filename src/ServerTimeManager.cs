using System;

/// <summary>
/// Converts the server's times.
/// </summary>
public static class ServerTimeManager
{
    /// <summary>
    /// Unix seconds to a UTC date.
    /// </summary>
    public static DateTime FromUnixTime(long seconds)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
    }
}
