/*
 * Formats a date as text in the current culture. Each call reads the culture from the culture
 * manager, localizes it through the culture info helper, and passes it with the stored format
 * specifier to DateTime.ToString, so a culture change applies from the next call on.
 */
using Common.Contract.Helper;
using Common.Extension;
using Common.Extension.Helper;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Manager;
using System;

namespace Presentation.Implementation.Presentation.Formatter.DateTime
{
    public class DateFormatter : IDateFormatter
    {
        private readonly ICultureManager _cultureManager;
        private readonly ICultureInfoHelper _cultureInfoHelper;
        /// <summary>
        /// .NET date format string, "D" (long date) by default; if it is null, DateTime.ToString
        /// uses the general "G" format instead.
        /// </summary>
        private readonly string _formatSpecifier;

        public DateFormatter(
            ICultureManager cultureManager,
            ICultureInfoHelper cultureInfoHelper,
            string formatSpecifier = "D")
        {
            cultureManager.AssertNotNull(nameof(cultureManager));
            cultureInfoHelper.AssertNotNull(nameof(cultureInfoHelper));

            _cultureManager = cultureManager;
            _cultureInfoHelper = cultureInfoHelper;
            _formatSpecifier = formatSpecifier;
        }

        public string Format(System.DateTime dateTime)
        {
            var cultureInfo = _cultureManager.CurrentCulture.Localize(_cultureInfoHelper);

            return dateTime.ToString(_formatSpecifier, cultureInfo);
        }
    }
}
