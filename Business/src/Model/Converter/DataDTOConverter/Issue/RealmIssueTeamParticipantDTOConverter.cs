/*
 * Converts a Realm issue team participant, which pairs a team with an issue, into a
 * SyncIssueTeamParticipantDTO. Ids are copied, and the three dates are sent through the injected
 * converter.
 */
using System;
using Business.Context.Project;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Issue;

namespace Business.Model.Converter.DataDTOConverter.Issue
{
    internal class RealmIssueTeamParticipantDTOConverter : IDataDTOConverter<RealmIssueTeamParticipant, SyncIssueTeamParticipantDTO>
    {
        /// <summary>
        /// The converter's only state, so one instance can be reused across many participants.
        /// </summary>
        private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

        public RealmIssueTeamParticipantDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
        {
            dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));

            _dateTimeOffsetConverter = dateTimeOffsetConverter;
        }

        public SyncIssueTeamParticipantDTO? ConvertDataToDTO(IProjectContext? projectContext, RealmIssueTeamParticipant? participant)
        {
            // Runs before any property of participant is read.
            participant.AssertNotNull(nameof(participant));

            // TeamId is the participating team and CreatedByTeamId the creator's team; they come
            // from separate source fields and stay separate.
            var syncIssueTeamParticipantDTO = new SyncIssueTeamParticipantDTO
            {
                Id = participant.Id,
                CreatedDate = _dateTimeOffsetConverter.Invoke(participant.CreatedDate),
                ReceivedDate = _dateTimeOffsetConverter.Invoke(participant.ReceivedDate),
                SyncedDate = _dateTimeOffsetConverter.Invoke(participant.SyncedDate),
                IssueId = participant.IssueId,
                TeamId = participant.TeamId,
                CreatedByUserId = participant.CreatedByUserId,
                CreatedByTeamId = participant.CreatedByTeamId
            };

            return syncIssueTeamParticipantDTO;
        }
    }
}
