/*
 * Time helpers: the UTC clock in whole seconds, elapsed time scaled by Unity's time scale, a short
 * duration label, and a rounding converter for timestamps.
 */
using System;

public static class DateTimeHelper {
    //---------------------------------
    public static long UtcNowInSeconds {
        get { return DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond; }
    }

    //---------------------------------
    public static long DurationSince(long date) {
        // At a timeScale of 0.5, 100 real seconds give 50. At a timeScale of 0, the result is 0.
        return Convert.ToInt64((UtcNowInSeconds - date) * UnityEngine.Time.timeScale);
    }

    //---------------------------------
    public static string SecondsToString(float duration) {
        TimeSpan t = TimeSpan.FromSeconds(duration);
        int minutes = t.Minutes;
        int seconds = t.Seconds;
        if (minutes > 0) {
            return minutes + "min" + seconds;
        }
        return seconds + "s";
    }

    //---------------------------------
    public static int FixedToIntTimeStampConverter(float f) {
        // Example: 1.234 rounds to 123, then is multiplied by 10 to give 1230.
        return (int) Math.Round(f * 100) * 10;
    }
}
