/*
 * Maps a team participant DTO to a Realm participant that links a team to an issue, along with the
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
	static class IssueTeamParticipantExtensions
    {
        public static RealmIssueTeamParticipant ToDB(this SyncIssueTeamParticipantDTO issueTeamParticipantDTO, Func<string, RealmUser> userResolver, Func<string, RealmTeam> teamResolver,
           Func<string, RealmIssue> issueResolver)
        {
            issueTeamParticipantDTO.AssertNotNull(nameof(issueTeamParticipantDTO));
            // issueResolver is invoked without a null check, so it must be supplied. teamResolver
            // is optional and serves both Team, looked up by TeamId, and CreatedByTeam, looked up
            // by CreatedByTeamId. A null team resolver therefore leaves both links null while both
            // ids are kept.
            return new RealmIssueTeamParticipant
            {
                Id = issueTeamParticipantDTO.Id,
                TeamId = issueTeamParticipantDTO.TeamId,
                Team = teamResolver?.Invoke(issueTeamParticipantDTO.TeamId),
                IssueId = issueTeamParticipantDTO.IssueId,
                Issue = issueResolver.Invoke(issueTeamParticipantDTO.IssueId),
                CreatedDate = issueTeamParticipantDTO.CreatedDate,
                ReceivedDate = issueTeamParticipantDTO.ReceivedDate,
                SyncedDate = issueTeamParticipantDTO.SyncedDate,
                NeedSync = false,
                CreatedByUserId = issueTeamParticipantDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(issueTeamParticipantDTO.CreatedByUserId),
                CreatedByTeamId = issueTeamParticipantDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver != null ? teamResolver(issueTeamParticipantDTO.CreatedByTeamId) : null
            };
        }
    }
}
