/*
 * Creates a Realm team tag from its sync DTO and links it to its team.
 */
namespace Business.Extension
{
    using System;
    using Common.Extension;
    using CoreWebApi.Sync;
    using Data.RealmDatabase.Model.Team;

    internal static class TeamTagExtensions
    {
        public static RealmTeamTag ToDB(
            this SyncTeamTagDTO teamTagDTO,
            Func<string, RealmTeam> teamResolver)
        {
            teamTagDTO.AssertNotNull(nameof(teamTagDTO));

            // With a null resolver the Team link is left null, but TeamId still holds the DTO
            // value.
            return new RealmTeamTag()
            {
                Id = teamTagDTO.Id,
                Title = teamTagDTO.Title,
                CreatedDate = teamTagDTO.CreatedDate,
                ReceivedDate = teamTagDTO.ReceivedDate,
                SyncedDate = teamTagDTO.SyncedDate,
                TeamId = teamTagDTO.TeamId,
                Team = teamResolver?.Invoke(teamTagDTO.TeamId),
            };
        }
    }
}
