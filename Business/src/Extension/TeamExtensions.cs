/*
 * Builds a Realm team from its sync DTO and links its team profile.
 */
namespace Business.Extension
{
    using System;
    using Common.Extension;
    using CoreWebApi.Sync;
    using Data.RealmDatabase.Model.Team;

    internal static class TeamExtensions
    {
        public static RealmTeam ToDB(
            this SyncTeamDTO teamDTO,
            Func<string, RealmTeamProfile> teamProfileResolver)
        {
            teamDTO.AssertNotNull(nameof(teamDTO));

            // The profile resolver is called directly, so it must not be null. It receives
            // TeamProfileId as is, even when that id is null or empty, and its result is stored
            // unchanged.
            return new RealmTeam()
            {
                Id = teamDTO.Id,
                Code = teamDTO.Code,
                CreatedDate = teamDTO.CreatedDate,
                ReceivedDate = teamDTO.ReceivedDate,
                SyncedDate = teamDTO.SyncedDate,
                Name = teamDTO.Name,
                Description = teamDTO.Description,
                Current = teamDTO.Current,
                TeamProfileId = teamDTO.TeamProfileId,
                TeamProfile = teamProfileResolver(teamDTO.TeamProfileId),
            };
        }
    }
}
