using System;

/// <summary>
/// The game's clock for timers that must survive a restart: Unix time from the machine's UTC
/// clock, so it works without a connection.
/// </summary>
public static class ServerTime
{
    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Seconds since 1970-01-01 UTC.
    /// </summary>
    public static long getTime()
    {
        return UnixTime(DateTime.UtcNow);
    }

    /// <summary>
    /// Milliseconds since 1970-01-01 UTC; the game also uses it as a unique id for new clients.
    /// </summary>
    public static long getMilliSecTime()
    {
        return (long)(DateTime.UtcNow - UnixEpoch).TotalMilliseconds;
    }

    /// <summary>
    /// Seconds since 1970-01-01 UTC of the given moment, plus offsetSeconds. A local or
    /// unspecified time is taken as local time and converted to UTC first.
    /// </summary>
    public static long UnixTime(DateTime date, int offsetSeconds = 0)
    {
        DateTime utc = date.Kind == DateTimeKind.Utc ? date : date.ToUniversalTime();
        return (long)Math.Floor((utc - UnixEpoch).TotalSeconds) + offsetSeconds;
    }

    /// <summary>
    /// The UTC moment of a Unix time in seconds.
    /// </summary>
    public static DateTime UnixTimestampToDateTime(double unixTimeStamp)
    {
        return UnixEpoch.AddSeconds(unixTimeStamp);
    }
}
