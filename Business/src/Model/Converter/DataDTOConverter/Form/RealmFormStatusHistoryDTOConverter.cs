/*
 * Converts a Realm form status history entry, which records a status id and a note against a form,
 * into a SyncFormStatusHistoryDTO, with the three dates passed through the injected converter.
 */
using System;
using Business.Context.Project;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Form.FormStatus;

namespace Business.Model.Converter.DataDTOConverter.Form
{
    internal class RealmFormStatusHistoryDTOConverter : IDataDTOConverter<RealmFormStatusHistory, SyncFormStatusHistoryDTO>
    {
        /// <summary>
        /// Reused for CreatedDate, ReceivedDate and SyncedDate, so all three follow the same
        /// conversion rules.
        /// </summary>
        private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

        public RealmFormStatusHistoryDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
        {
            dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));

            _dateTimeOffsetConverter = dateTimeOffsetConverter;
        }

        public SyncFormStatusHistoryDTO? ConvertDataToDTO(IProjectContext? projectContext, RealmFormStatusHistory? history)
        {
            history.AssertNotNull(nameof(history));

            // A field-for-field copy with no renames; Note is passed through exactly as stored.
            var formStatusHistoryDto = new SyncFormStatusHistoryDTO
            {
                Id = history.Id,
                FormId = history.FormId,
                CreatedDate = _dateTimeOffsetConverter.Invoke(history.CreatedDate),
                ReceivedDate = _dateTimeOffsetConverter.Invoke(history.ReceivedDate),
                SyncedDate = _dateTimeOffsetConverter.Invoke(history.SyncedDate),
                CreatedByUserId = history.CreatedByUserId,
                CreatedByTeamId = history.CreatedByTeamId,
                FormStatusId = history.FormStatusId,
                Note = history.Note
            };

            return formStatusHistoryDto;
        }
    }
}
