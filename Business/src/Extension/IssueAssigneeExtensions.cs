/*
 * Builds the Realm issue-assignee model from a synced DTO. The issue, team and creator are
 * resolved through lookup delegates, and then the assigned user ids are copied together with their
 * resolved users.
 */
using System;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Common.Extension;

namespace Business.Extension
{
    internal static class IssueAssigneeExtensions
    {
        public static RealmIssueAssignee ToDB(this SyncIssueAssigneeDTO issueAssigneeDTO, 
            Func<string, RealmUser> userResolver, 
            Func<string, RealmTeam> teamResolver,
            Func<string, RealmIssue> issueResolver)
        {
            issueAssigneeDTO.AssertNotNull(nameof(issueAssigneeDTO));
            // Team is looked up only for a non-empty TeamId; otherwise Team is null and the
            // resolver is not called. NeedSync is false for records built from sync data.
            var issueAssignee = new RealmIssueAssignee
            {
                Id = issueAssigneeDTO.Id,

                CreatedDate = issueAssigneeDTO.CreatedDate,
                ReceivedDate = issueAssigneeDTO.ReceivedDate,
                SyncedDate = issueAssigneeDTO.SyncedDate,

                TeamId = issueAssigneeDTO.TeamId,
                Team = !string.IsNullOrEmpty(issueAssigneeDTO.TeamId) ? teamResolver?.Invoke(issueAssigneeDTO.TeamId) : null,

                IssueId = issueAssigneeDTO.IssueId,
                Issue = issueResolver?.Invoke(issueAssigneeDTO.IssueId),

                NeedSync = false,

                CreatedByUserId = issueAssigneeDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(issueAssigneeDTO.CreatedByUserId),
                CreatedByTeamId = issueAssigneeDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(issueAssigneeDTO.CreatedByTeamId)
            };
			
            // UserIds is enumerated without a null check, so the DTO must supply a list. Each id
            // appends to both UserIds and Users, which keeps the lists index-aligned. For example,
            // ids u1 and u2 give Users the resolved u1 and u2, or two nulls when userResolver is
            // null.
            foreach (var userId in issueAssigneeDTO.UserIds)
            {
            	issueAssignee.UserIds.Add(userId);
            	issueAssignee.Users.Add(userResolver?.Invoke(userId));
            }
			return issueAssignee;
        }
    }
}
