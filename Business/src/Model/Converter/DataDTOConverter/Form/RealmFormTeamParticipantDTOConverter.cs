/*
 * Converts a Realm form team participant, which pairs a team with a form, into a
 * SyncFormTeamParticipantDTO. Ids and creator fields are copied, and the three dates go through
 * the injected function.
 */
using System;
using Business.Context.Project;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Form;

namespace Business.Model.Converter.DataDTOConverter.Form
{
    internal class RealmFormTeamParticipantDTOConverter : IDataDTOConverter<RealmFormTeamParticipant, SyncFormTeamParticipantDTO>
    {
        /// <summary>
        /// The only state this converter holds, so one instance can convert any number of
        /// participants in sequence.
        /// </summary>
        private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

        public RealmFormTeamParticipantDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
        {
            dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));

            _dateTimeOffsetConverter = dateTimeOffsetConverter;
        }

        public SyncFormTeamParticipantDTO? ConvertDataToDTO(IProjectContext? projectContext, RealmFormTeamParticipant? participant)
        {
            participant.AssertNotNull(nameof(participant));

            // TeamId and CreatedByTeamId are separate source fields mapped to separate DTO fields;
            // swapping them would change which team is reported as participating.
            var formTeamParticipantDTO = new SyncFormTeamParticipantDTO
            {
                Id = participant.Id,
                CreatedDate = _dateTimeOffsetConverter.Invoke(participant.CreatedDate),
                ReceivedDate = _dateTimeOffsetConverter.Invoke(participant.ReceivedDate),
                SyncedDate = _dateTimeOffsetConverter.Invoke(participant.SyncedDate),
                FormId = participant.FormId,
                TeamId = participant.TeamId,
                CreatedByUserId = participant.CreatedByUserId,
                CreatedByTeamId = participant.CreatedByTeamId
            };

            return formTeamParticipantDTO;
        }
    }
}
