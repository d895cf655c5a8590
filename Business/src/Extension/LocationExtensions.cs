/*
 * Converts a synced location DTO into a new Realm location record, copying its scalar fields and
 * resolving its drawing, creator user and creator team through caller-supplied lookup functions.
 * Each resolver is optional: a null resolver leaves the matching navigation property null, while
 * its id field is still copied from the DTO. NeedSync starts false for every record built here.
 */
namespace Business.Extension
{
    using System;
    using Common.Extension;
    using CoreWebApi.Sync;
    using Data.RealmDatabase.Model.Drawing;
    using Data.RealmDatabase.Model.Location;
    using Data.RealmDatabase.Model.Team;
    using Data.RealmDatabase.Model.User;

    internal static class LocationExtensions
    {
        public static RealmLocation ToDB(
            this SyncLocationDTO locationDTO,
            Func<string, RealmDrawing> drawingResolver,
            Func<string, RealmUser> userResolver,
            Func<string, RealmTeam> teamResolver)
        {
            locationDTO.AssertNotNull(nameof(locationDTO));

            var db = new RealmLocation()
            {
                Id = locationDTO.Id,
                Title = locationDTO.Title,
                CreatedDate = locationDTO.CreatedDate,
                ReceivedDate = locationDTO.ReceivedDate,
                SyncedDate = locationDTO.SyncedDate,
                DrawingId = locationDTO.DrawingId,
                ExternalReference = locationDTO.ExternalReference,
                X = locationDTO.X,
                Y = locationDTO.Y,
            };

            // The drawing is looked up by the same DrawingId copied above, so the id and the
            // linked object agree. Whatever the resolver returns, null included, is stored as is.
            db.Drawing = drawingResolver?.Invoke(locationDTO.DrawingId);
            db.ClientId = locationDTO.ClientId;
            db.NeedSync = false;
            db.CreatedByUserId = locationDTO.CreatedByUserId;
            db.CreatedByUser = userResolver?.Invoke(locationDTO.CreatedByUserId);
            db.CreatedByTeamId = locationDTO.CreatedByTeamId;
            db.CreatedByTeam = teamResolver?.Invoke(locationDTO.CreatedByTeamId);

            return db;
        }
    }
}
