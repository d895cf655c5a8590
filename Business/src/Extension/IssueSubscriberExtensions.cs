/*
 * Maps an issue subscriber DTO to a Realm subscriber, linking the subscribed user, the issue and
 * the creating user and team.
 */
using System;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;

namespace Business.Extension
{
	static class IssueSubscriberExtensions
    {
        public static RealmIssueSubscriber ToDB(this SyncIssueSubscriberDTO issueSubscriberDTO, Func<string, RealmUser> userResolver, Func<string, RealmTeam> teamResolver,
           Func<string, RealmIssue> issueResolver)
        {
            issueSubscriberDTO.AssertNotNull(nameof(issueSubscriberDTO));
            // userResolver and issueResolver are invoked without a null check for User and Issue,
            // so both are required. User is assigned before CreatedByUser, so the ?. guard on the
            // second call to userResolver never comes into play once the first call has succeeded.
            // Only teamResolver is optional.
            return new RealmIssueSubscriber
            {
                Id = issueSubscriberDTO.Id,
                UserId = issueSubscriberDTO.UserId,
                User = userResolver.Invoke(issueSubscriberDTO.UserId),
                IssueId = issueSubscriberDTO.IssueId,
                Issue = issueResolver.Invoke(issueSubscriberDTO.IssueId),
                CreatedDate = issueSubscriberDTO.CreatedDate,
                ReceivedDate = issueSubscriberDTO.ReceivedDate,
                SyncedDate = issueSubscriberDTO.SyncedDate,
                NeedSync = false,
                CreatedByUserId = issueSubscriberDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(issueSubscriberDTO.CreatedByUserId),
                CreatedByTeamId = issueSubscriberDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver != null ? teamResolver(issueSubscriberDTO.CreatedByTeamId) : null,
            };
        }
    }
}
