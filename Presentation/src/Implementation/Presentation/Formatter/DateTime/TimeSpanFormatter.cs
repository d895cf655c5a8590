/*
 * Renders a TimeSpan through the ToLocalizedString extension, which is given the localized unit
 * labels for days, hours, minutes and seconds from the string resources.
 */
using Common.Extension;
using Presentation.Contract.Formatter.DateTime;
using System;
using Localization = Presentation.Resources.i18n.Strings;

namespace Presentation.Implementation.Presentation.Formatter.DateTime
{
    public class TimeSpanFormatter : ITimeSpanFormatter
    {
        public string? Format(TimeSpan t) => t.ToLocalizedString
        (
            Localization.TimeUnitDay,
            Localization.TimeUnitHour,
            Localization.TimeUnitMinute,
            Localization.TimeUnitSecond
        );
    }
}
