using System;

namespace Common.Extension
{
    /// <summary>
    ///     Contains <see cref="T:System.DateTime" /> extensions
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        ///     The time from the Unix epoch (1970-01-01 UTC) to the date; a date of unspecified kind counts as UTC.
        /// </summary>
        /// <param name="dateTime">The date</param>
        public static TimeSpan ToUnixEpoch(this DateTime dateTime)
            => (dateTime.Kind == DateTimeKind.Local ? dateTime.ToUniversalTime() : dateTime) - DateTime.UnixEpoch;
    }
}
