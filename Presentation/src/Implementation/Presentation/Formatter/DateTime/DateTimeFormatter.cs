/*
 * Turns a DateTime into text in the current culture, either absolutely with a stored format string
 * or relative to a reference moment through Humanizer. Absolute formatting localizes the culture
 * through the culture info helper on each call; relative formatting passes the current culture to
 * Humanizer without localizing it.
 */
using Common.Contract.Helper;
using Common.Extension;
using Common.Extension.Helper;
using Humanizer;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Manager;
using System;

namespace Presentation.Implementation.Presentation.Formatter.DateTime
{
    public class DateTimeFormatter : IDateTimeFormatter
    {
        private readonly ICultureManager _cultureManager;
        private readonly ICultureInfoHelper _cultureInfoHelper;
        /// <summary>
        /// Defaults to "f", full date with short time; must not be null.
        /// </summary>
        private readonly string _format;

        public DateTimeFormatter(
            ICultureManager cultureManager,
            ICultureInfoHelper cultureInfoHelper,
            string format = "f")
        {
            cultureManager.AssertNotNull(nameof(cultureManager));
            cultureInfoHelper.AssertNotNull(nameof(cultureInfoHelper));
            format.AssertNotNull(nameof(format));

            _cultureManager = cultureManager;
            _cultureInfoHelper = cultureInfoHelper;
            _format = format;
        }

        public string Format(System.DateTime dateTime)
        {
            var cultureInfo = _cultureManager.CurrentCulture.Localize(_cultureInfoHelper);

            return dateTime.ToString(_format, cultureInfo);
        }

        /// <summary>
        /// Both values are cast to DateTimeOffset, which takes the offset from each DateTime's
        /// Kind; a target two hours before the reference gives text such as "2 hours ago".
        /// </summary>
        public string FormatRelatively(System.DateTime referenceDateTime, System.DateTime targetDateTime) => ((DateTimeOffset)targetDateTime).Humanize((DateTimeOffset)referenceDateTime, _cultureManager.CurrentCulture);
    }
}
