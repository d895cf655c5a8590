/*
 * Builds a record's date label view model: the received date, or the created date when none is
 * given, is turned into device local time by the date converter and formatted for the label. The
 * tooltip uses a second formatter and resource format strings. When a received date exists and
 * differs from the created date, the tooltip lists both; otherwise it repeats the label. All three
 * collaborators are passed to the constructor and checked there.
 */
using Presentation.Contract.Converter.DateTime;
using System;
using System.Linq;
using Common.Extension;
using Presentation.Contract.Converter.RecordDateLabel;
using Presentation.Contract.Formatter.DateTime;
using Presentation.ViewModel.Common;

namespace Presentation.Implementation.Presentation.Converter.Geolocation.RecordDateLabel
{
    /// <summary>
    /// Builds a record's date label from the received date when present, otherwise the created
    /// date.
    /// </summary>
    public class RecordDateLabelConverter : IRecordDateLabelConverter<global::Presentation.ViewModel.Common.RecordDateLabel>
    {
        private readonly IDateTimeConverter _dateTimeConverter;
        private readonly IDateTimeFormatter _dateTimeFormatter;
        /// <summary>
        /// Used only for the tooltip lines, so the tooltip can be formatted differently from the
        /// label.
        /// </summary>
        private readonly IDateTimeFormatter _tooltipDateTimeFormatter;

        public RecordDateLabelConverter(IDateTimeConverter dateTimeConverter, IDateTimeFormatter dateTimeFormatter, IDateTimeFormatter tooltipDateTimeFormatter)
        {
            // Each dependency goes through AssertNotNull before any field is assigned.
            dateTimeConverter.AssertNotNull(nameof(dateTimeConverter));
            dateTimeFormatter.AssertNotNull(nameof(dateTimeFormatter));
            tooltipDateTimeFormatter.AssertNotNull(nameof(tooltipDateTimeFormatter));

            _dateTimeConverter = dateTimeConverter;
            _dateTimeFormatter = dateTimeFormatter;
            _tooltipDateTimeFormatter = tooltipDateTimeFormatter;
        }
        
        public global::Presentation.ViewModel.Common.RecordDateLabel Convert(DateTimeOffset createdDate, DateTimeOffset? receivedDate, bool isSynchronized)
        {
            // Example: created at 09:00 and received at 10:00 gives a 10:00 label and a two-line
            // tooltip, created first, joined by '\n'.
            var date = receivedDate ?? createdDate;
            // Dates are shown in device local time.
            var recordDate = _dateTimeFormatter.Format(_dateTimeConverter.ToLocalDateTime(date));

            // Tooltip lists both dates only when a received date exists and differs from creation;
            // otherwise it repeats the label.
            var tooltip = receivedDate == null
                ? recordDate
                : createdDate == receivedDate.Value
                    ? recordDate
                    : receivedDate != null
                        ? string.Join('\n', new[]{
                        string.Format(Resources.i18n.Strings.RecordDateLabelCreatedDateMessageFormat, _tooltipDateTimeFormatter.Format(_dateTimeConverter.ToLocalDateTime(createdDate))),
                        string.Format(Resources.i18n.Strings.RecordDateLabelReceivedDateMessageFormat, _tooltipDateTimeFormatter.Format(_dateTimeConverter.ToLocalDateTime(receivedDate.Value))),
                    })
                        : string.Empty;

            // The synchronized flag is passed through unchanged.
            return new global::Presentation.ViewModel.Common.RecordDateLabel(recordDate, tooltip, isSynchronized);
        }
    }
}
