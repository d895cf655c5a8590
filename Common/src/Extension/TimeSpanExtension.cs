/*
 * Formats only the largest unit whose component is positive. 1 day 5 hours gives the day format
 * with 1. A negative span falls through to seconds: -90 s gives Seconds = -30.
 */
using System;

namespace Common.Extension
{
    public static class TimeSpanExtension
    {
        public static string ToLocalizedString(this TimeSpan ts, string dayFormatString, string hourFormatString, string minuteFormatString, string secondFormatString)
        {
            if (ts.Days > 0)
                return string.Format(dayFormatString, ts.Days);

            if (ts.Hours > 0)
                return string.Format(hourFormatString, ts.Hours);

            if (ts.Minutes > 0)
                return string.Format(minuteFormatString, ts.Minutes);

            return string.Format(secondFormatString, ts.Seconds);
        }
    }
}
