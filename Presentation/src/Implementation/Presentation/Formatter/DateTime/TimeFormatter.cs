/*
 * Formats a duration, or the time of day of a DateTime, with the current culture's general short
 * "g" TimeSpan pattern; for example, 1 hour 5 minutes 3 seconds prints as "1:05:03".
 */
using Common.Extension;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Manager;
using System;

namespace Presentation.Implementation.Presentation.Formatter.DateTime
{
    public class TimeFormatter : ITimeFormatter
    {
        private readonly ICultureManager _cultureManager;

        public TimeFormatter(ICultureManager cultureManager)
        {
            cultureManager.AssertNotNull(nameof(cultureManager));

            _cultureManager = cultureManager;
        }

        public string Format(TimeSpan time) => time.ToString("g", _cultureManager.CurrentCulture);

        /// <summary>
        /// Drops the date part and formats only TimeOfDay.
        /// </summary>
        public string Format(System.DateTime time) => Format(time.TimeOfDay);
    }
}
