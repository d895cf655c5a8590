/*
 * Builds a Realm status history entry from its DTO, resolving user, team and issue links through
 * optional delegates. The status link is resolved only after the object exists, and only for a
 * non-blank status id.
 */
using System;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;

namespace Business.Extension
{
	static class IssueStatusHistoryExtensions
    {
        public static RealmIssueStatusHistory ToDB(this SyncIssueStatusHistoryDTO issueStatusHistoryDTO, Func<string, RealmUser> userResolver, Func<string, RealmTeam> teamResolver,
           Func<string, RealmIssue> issueResolver, Func<string, RealmIssueStatus> issueStatusResolver)
        {
            issueStatusHistoryDTO.AssertNotNull(nameof(issueStatusHistoryDTO));
            var result = new RealmIssueStatusHistory
            {
                Id = issueStatusHistoryDTO.Id,
                CreatedDate = issueStatusHistoryDTO.CreatedDate,
                ReceivedDate = issueStatusHistoryDTO.ReceivedDate,
                SyncedDate = issueStatusHistoryDTO.SyncedDate,
                Note = issueStatusHistoryDTO.Note,
                CreatedByUserId = issueStatusHistoryDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(issueStatusHistoryDTO.CreatedByUserId),
                CreatedByTeamId = issueStatusHistoryDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(issueStatusHistoryDTO.CreatedByTeamId),
                IssueId = issueStatusHistoryDTO.IssueId,
                Issue = issueResolver?.Invoke(issueStatusHistoryDTO.IssueId),
                IssueStatusId = issueStatusHistoryDTO.IssueStatusId,
                NeedSync = false
            };

            // A null, empty or whitespace IssueStatusId skips the lookup and leaves IssueStatus
            // null; for example, "  " is stored as the id but never resolved. Otherwise the
            // resolver, if given, receives the id already copied into result.
            if (!string.IsNullOrWhiteSpace(issueStatusHistoryDTO.IssueStatusId))
            {
				result.IssueStatus = issueStatusResolver?.Invoke(result.IssueStatusId);
            }

            return result;
        }
    }
}
