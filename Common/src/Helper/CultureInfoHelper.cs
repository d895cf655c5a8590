/*
 * Checks whether a culture's date-time name tables are usable and, if any table is entirely blank,
 * hands the culture to the first registered localizer that accepts it. TryLocalize reports true
 * both for cultures that need nothing and for localized ones, and returns the input unchanged with
 * false when no localizer applies.
 */
using Common.Contract.Helper;
using Common.Extension;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Common.Helper
{
    public class CultureInfoHelper
        : ICultureInfoHelper
    {
        private readonly IReadOnlyList<ICultureInfoLocalizer> _cultureInfoLocalizers;

        public CultureInfoHelper(
            IEnumerable<ICultureInfoLocalizer> cultureInfoLocalizers)
        {
            cultureInfoLocalizers.AssertNotNull(nameof(cultureInfoLocalizers));

            // Kept as a list so localizers are searched in their given order; the first whose
            // CanLocalize returns true wins.
            _cultureInfoLocalizers = cultureInfoLocalizers.ToList();
        }

        public bool TryLocalize(
            CultureInfo cultureInfo,
            out CultureInfo localizedCultureInfo)
        {
            if (!NeedsLocalization(cultureInfo))
            {
                localizedCultureInfo = cultureInfo;
                return true;
            }

            var cultureInfoLocalizer =
                _cultureInfoLocalizers.FirstOrDefault(
                    l => l.CanLocalize(cultureInfo));
            if (cultureInfoLocalizer != null)
            {
                localizedCultureInfo = cultureInfoLocalizer.Localize(cultureInfo);
                return true;
            }

            localizedCultureInfo = cultureInfo;
            return false;
        }

        private static bool NeedsLocalization(CultureInfo cultureInfo)
        {
            var dateTimeFormatInfo = cultureInfo.DateTimeFormat;
            var arrays = new[]
            {
                dateTimeFormatInfo.AbbreviatedDayNames,
                dateTimeFormatInfo.AbbreviatedMonthGenitiveNames,
                dateTimeFormatInfo.AbbreviatedMonthNames,
                dateTimeFormatInfo.DayNames,
                dateTimeFormatInfo.MonthGenitiveNames,
                dateTimeFormatInfo.MonthNames,
                dateTimeFormatInfo.ShortestDayNames
            };

            foreach (var array in arrays)
            {
                // A table with even one non-empty entry counts as usable; only an array whose
                // every element is null or empty triggers localization.
                if (array.All(string.IsNullOrEmpty))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
