/*
 * Builds a Realm issue controller from its sync DTO, copying ids and dates and resolving user,
 * team and issue links through optional delegates. One team resolver serves two links: the
 * creating team and the controller's own Team, each looked up by its own id. A null resolver
 * leaves the matching link null but still copies the id.
 */
using System;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;

namespace Business.Extension
{
	static class IssueControllerExtensions
    {
        public static RealmIssueController ToDB(this SyncIssueControllerDTO issueControllerDTO, Func<string, RealmUser> userResolver, Func<string, RealmTeam> teamResolver,
           Func<string, RealmIssue> issueResolver)
        {
            issueControllerDTO.AssertNotNull(nameof(issueControllerDTO));
            // The object is only built here, with NeedSync false, and is returned without being
            // added to any realm.
            return new RealmIssueController
            {
                Id = issueControllerDTO.Id,
                CreatedDate = issueControllerDTO.CreatedDate,
                ReceivedDate = issueControllerDTO.ReceivedDate,
                SyncedDate = issueControllerDTO.SyncedDate,
                CreatedByUserId = issueControllerDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(issueControllerDTO.CreatedByUserId),
                CreatedByTeamId = issueControllerDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver != null ? teamResolver(issueControllerDTO.CreatedByTeamId) : null,
                IssueId = issueControllerDTO.IssueId,
                Issue = issueResolver != null ? issueResolver(issueControllerDTO.IssueId) : null,
                Team = teamResolver != null ? teamResolver(issueControllerDTO.TeamId) : null,
                TeamId = issueControllerDTO.TeamId,
                NeedSync = false
            };
        }
    }
}
