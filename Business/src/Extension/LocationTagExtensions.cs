/*
 * Builds a Realm location tag from its sync DTO, copying the fields and linking the owning
 * location through an optional resolver.
 */
namespace Business.Extension
{
    using System;
    using Common.Extension;
    using CoreWebApi.Sync;
    using Data.RealmDatabase.Model.Location;

    internal static class LocationTagExtensions
    {
        public static RealmLocationTag ToDB(
            this SyncLocationTagDTO locationTagDTO,
            Func<string, RealmLocation> locationResolver)
        {
            locationTagDTO.AssertNotNull(nameof(locationTagDTO));

            var db = new RealmLocationTag()
            {
                Id = locationTagDTO.Id,
                Title = locationTagDTO.Title,
                LocationId = locationTagDTO.LocationId,
                CreatedDate = locationTagDTO.CreatedDate,
                ReceivedDate = locationTagDTO.ReceivedDate,
                SyncedDate = locationTagDTO.SyncedDate,
            };

            // With a null resolver the Location link stays null, though LocationId still carries
            // the DTO value.
            db.Location = locationResolver?.Invoke(locationTagDTO.LocationId);

            return db;
        }
    }
}
