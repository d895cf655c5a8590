/*
 * Builds a label of a caller-chosen type from created date, optional received date and sync flag.
 */
using System;

namespace Presentation.Contract.Converter.RecordDateLabel
{
    public interface IRecordDateLabelConverter<TRecordDateLabel>
    {
        TRecordDateLabel Convert(DateTimeOffset createdDate, DateTimeOffset? receivedDate, bool isSycnhronized);
    }
}
