/*
 * Converts a Realm issue user participant, which pairs a user with an issue, into a
 * SyncIssueUserParticipantDTO. Ids and creator fields are copied, and the three dates go through
 * the injected function.
 */
using System;
using Business.Context.Project;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Issue;

namespace Business.Model.Converter.DataDTOConverter.Issue
{
    internal class RealmIssueUserParticipantDTOConverter : IDataDTOConverter<RealmIssueUserParticipant, SyncIssueUserParticipantDTO>
    {
        /// <summary>
        /// Applied to CreatedDate, ReceivedDate and SyncedDate, so all three share one conversion
        /// rule.
        /// </summary>
        private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

        public RealmIssueUserParticipantDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
        {
            dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));

            _dateTimeOffsetConverter = dateTimeOffsetConverter;
        }

        public SyncIssueUserParticipantDTO? ConvertDataToDTO(IProjectContext? projectContext, RealmIssueUserParticipant? participant)
        {
            participant.AssertNotNull(nameof(participant));

            // Same shape as the form user participant mapping, with IssueId in place of FormId;
            // UserId and CreatedByUserId are distinct source fields.
            return new SyncIssueUserParticipantDTO
            {
                Id = participant.Id,
                CreatedDate = _dateTimeOffsetConverter.Invoke(participant.CreatedDate),
                ReceivedDate = _dateTimeOffsetConverter.Invoke(participant.ReceivedDate),
                SyncedDate = _dateTimeOffsetConverter.Invoke(participant.SyncedDate),
                IssueId = participant.IssueId,
                UserId = participant.UserId,
                CreatedByUserId = participant.CreatedByUserId,
                CreatedByTeamId = participant.CreatedByTeamId
            };
        }
    }
}
