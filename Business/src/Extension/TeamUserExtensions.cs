/*
 * Maps a synced team membership DTO to a Realm record that joins a user and a team, resolving both
 * through optional lookup functions.
 */
namespace Business.Extension
{
    using System;
    using Common.Extension;
    using CoreWebApi.Sync;
    using Data.RealmDatabase.Model.Team;
    using Data.RealmDatabase.Model.User;

    internal static class TeamUserExtensions
    {
        public static RealmTeamUser ToDB(
            this SyncTeamUserDTO teamUserDTO,
            Func<string, RealmUser> userResolver,
            Func<string, RealmTeam> teamResolver)
        {
            teamUserDTO.AssertNotNull(nameof(teamUserDTO));

            // Only the member user and the team are resolved; no creator fields are set. A null
            // resolver leaves its link null while the id is kept.
            return new RealmTeamUser()
            {
                Id = teamUserDTO.Id,
                UserId = teamUserDTO.UserId,
                TeamId = teamUserDTO.TeamId,
                CreatedDate = teamUserDTO.CreatedDate,
                ReceivedDate = teamUserDTO.ReceivedDate,
                SyncedDate = teamUserDTO.SyncedDate,
                User = userResolver?.Invoke(teamUserDTO.UserId),
                Team = teamResolver?.Invoke(teamUserDTO.TeamId),
            };
        }
    }
}
