/*
 * Maps a user participant DTO to a Realm participant that links a user to an issue, along with the
 * creating user and team.
 */
using System;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;

namespace Business.Extension
{
	static class IssueUserParticipantExtensions
    {
        public static RealmIssueUserParticipant ToDB(this SyncIssueUserParticipantDTO issueUserParticipantDTO, Func<string, RealmUser> userResolver, Func<string, RealmTeam> teamResolver,
           Func<string, RealmIssue> issueResolver)
        {
            issueUserParticipantDTO.AssertNotNull(nameof(issueUserParticipantDTO));
            // userResolver and issueResolver are called directly for User and Issue, so both must
            // be non-null. Because User is assigned first, a null userResolver fails with
            // NullReferenceException there, before the guarded CreatedByUser call is reached. Only
            // teamResolver is optional, and without it CreatedByTeam stays null.
            return new RealmIssueUserParticipant
            {
                Id = issueUserParticipantDTO.Id,
                UserId = issueUserParticipantDTO.UserId,
                User = userResolver.Invoke(issueUserParticipantDTO.UserId),
                IssueId = issueUserParticipantDTO.IssueId,
                Issue = issueResolver.Invoke(issueUserParticipantDTO.IssueId),
                CreatedDate = issueUserParticipantDTO.CreatedDate,
                ReceivedDate = issueUserParticipantDTO.ReceivedDate,
                SyncedDate = issueUserParticipantDTO.SyncedDate,
                NeedSync = false,
                CreatedByUserId = issueUserParticipantDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(issueUserParticipantDTO.CreatedByUserId),
                CreatedByTeamId = issueUserParticipantDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver != null ? teamResolver(issueUserParticipantDTO.CreatedByTeamId) : null
            };
        }
    }
}
