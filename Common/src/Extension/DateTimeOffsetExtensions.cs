using System;

namespace Common.Extension
{
    /// <summary>
    ///     Contains <see cref="T:System.DateTimeOffset" /> extensions
    /// </summary>
    public static class DateTimeOffsetExtensions
    {
        /// <summary>
        ///     Returns a new <see cref="T:System.DateTimeOffset" /> instance with the same date but set to the end of the day, which is
        ///		<![CDATA[yyyy-MM-dd 23:59:59.999]]>. The precision is equal to milliseconds, meaning it will export the last millisecond of the day.
        /// </summary>
        /// <param name="dateTime">To be modified value</param>
        public static DateTimeOffset EndOfDay(this DateTimeOffset dateTime)
            => dateTime.AddDays(1).BeginningOfDay().AddMilliseconds(-1);

        /// <summary>
        ///     Returns a new <see cref="T:System.DateTimeOffset" /> instance with the same date but set to the beginning of the day, which is
        ///		<![CDATA[yyyy-MM-dd 00:00:00.000(.0000000)]]>. The precision is equal to ticks.
        /// </summary>
        /// <param name="dateTime">To be modified value</param>
        public static DateTimeOffset BeginningOfDay(this DateTimeOffset dateTime)
            => dateTime.Add(dateTime.TimeOfDay.Negate());
    }
}
