/*
 * Copies a synced team profile DTO into a new Realm team profile; it has no links to resolve, so
 * only the id, title, dates and Current flag are carried over.
 */
namespace Business.Extension
{
    using Common.Extension;
    using CoreWebApi.Sync;
    using Data.RealmDatabase.Model.Team;

    internal static class TeamProfileExtensions
    {
        public static RealmTeamProfile ToDB(
            this SyncTeamProfileDTO teamProfileDTO)
        {
            teamProfileDTO.AssertNotNull(nameof(teamProfileDTO));

            return new RealmTeamProfile()
            {
                Id = teamProfileDTO.Id,
                Title = teamProfileDTO.Title,
                CreatedDate = teamProfileDTO.CreatedDate,
                ReceivedDate = teamProfileDTO.ReceivedDate,
                SyncedDate = teamProfileDTO.SyncedDate,
                Current = teamProfileDTO.Current,
            };
        }
    }
}
