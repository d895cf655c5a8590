/*
 * Converts a Realm form user participant, which pairs a user with a form, into a
 * SyncFormUserParticipantDTO. Ids and creator fields are copied, and the three dates go through
 * the injected converter.
 */
using System;
using Business.Context.Project;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Form;

namespace Business.Model.Converter.DataDTOConverter.Form
{
    internal class RealmFormUserParticipantDTOConverter : IDataDTOConverter<RealmFormUserParticipant, SyncFormUserParticipantDTO>
    {
        /// <summary>
        /// Applied alike to CreatedDate, ReceivedDate and SyncedDate, so changing the injected
        /// function changes all three.
        /// </summary>
        private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

        public RealmFormUserParticipantDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
        {
            dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));

            _dateTimeOffsetConverter = dateTimeOffsetConverter;
        }

        public SyncFormUserParticipantDTO? ConvertDataToDTO(IProjectContext? projectContext, RealmFormUserParticipant? participant)
        {
            participant.AssertNotNull(nameof(participant));

            // UserId is the participating user and CreatedByUserId the creator; they come from
            // distinct source fields and are mapped separately.
            var formUserParticipantDTO = new SyncFormUserParticipantDTO
            {
                Id = participant.Id,
                CreatedDate = _dateTimeOffsetConverter.Invoke(participant.CreatedDate),
                ReceivedDate = _dateTimeOffsetConverter.Invoke(participant.ReceivedDate),
                SyncedDate = _dateTimeOffsetConverter.Invoke(participant.SyncedDate),
                FormId = participant.FormId,
                UserId = participant.UserId,
                CreatedByUserId = participant.CreatedByUserId,
                CreatedByTeamId = participant.CreatedByTeamId
            };

            return formUserParticipantDTO;
        }
    }
}
