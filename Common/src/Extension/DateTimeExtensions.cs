using System;

namespace Common.Extension
{
    /// <summary>
    ///     Contains <see cref="T:System.DateTime" /> extensions
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        ///     Returns the time from the Unix epoch (1970-01-01 00:00:00) to the given value, the value's kind not regarded.
        /// </summary>
        /// <param name="dateTime">To be measured value</param>
        public static TimeSpan ToUnixEpoch(this DateTime dateTime)
            => dateTime - DateTime.UnixEpoch;
    }
}
