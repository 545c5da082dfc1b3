using System;

public static class TimeSpanExtensionMethods
{
    /// <summary>
    /// Shows System.TimeSpan in format HH:MM:SS.fffs
    /// </summary>
    /// <returns>The display string.</returns>
    /// <param name="t">T.</param>
    public static string ToFormattedDisplayString(this TimeSpan t) 
    {
        return string.Format("{0:D2}:{1:D2}:{2:D2}.{3:D3}s", 
                             t.Hours, 
                             t.Minutes, 
                             t.Seconds, 
                             t.Milliseconds);
    }
}
