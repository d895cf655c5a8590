/*
 * Converts a Realm issue status history entry into a SyncIssueStatusHistoryDTO. The issue, status,
 * note and creator ids are copied, and the three dates go through the injected function.
 */
using System;
using Business.Context.Project;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Issue;

namespace Business.Model.Converter.DataDTOConverter.Issue
{
    internal class RealmIssueStatusHistoryDTOConverter : IDataDTOConverter<RealmIssueStatusHistory, SyncIssueStatusHistoryDTO>
    {
        /// <summary>
        /// Shared by all three date fields, so they follow one conversion rule.
        /// </summary>
        private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

        public RealmIssueStatusHistoryDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
        {
            dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));

            _dateTimeOffsetConverter = dateTimeOffsetConverter;
        }

        public SyncIssueStatusHistoryDTO? ConvertDataToDTO(IProjectContext? projectContext, RealmIssueStatusHistory? issueStatusHistory)
        {
            issueStatusHistory.AssertNotNull(nameof(issueStatusHistory));

            // Properties are listed in a different order than in sibling converters. Object
            // initializer assignments are independent, so that order has no effect on the result.
            var syncIssueStatusHistoryDTO = new SyncIssueStatusHistoryDTO
            {
                CreatedByUserId = issueStatusHistory.CreatedByUserId,
                CreatedByTeamId = issueStatusHistory.CreatedByTeamId,
                CreatedDate = _dateTimeOffsetConverter.Invoke(issueStatusHistory.CreatedDate),
                ReceivedDate = _dateTimeOffsetConverter.Invoke(issueStatusHistory.ReceivedDate),
                SyncedDate = _dateTimeOffsetConverter.Invoke(issueStatusHistory.SyncedDate),
                Note = issueStatusHistory.Note,
                Id = issueStatusHistory.Id,
                IssueId = issueStatusHistory.IssueId,
                IssueStatusId = issueStatusHistory.IssueStatusId,
            };

            return syncIssueStatusHistoryDTO;
        }
    }
}
