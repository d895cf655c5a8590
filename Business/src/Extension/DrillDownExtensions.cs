/*
 * Converts a drill-down record from sync data into its Realm model. Scalar fields are copied
 * directly, and each referenced id is turned into an object through a lookup function that the
 * caller supplies.
 */
using System;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.DrillDown;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Common.Extension;

namespace Business.Extension
{
    internal static class DrillDownExtensions {

        /// <summary>
        /// Each resolver is optional. When one is null, its navigation property stays null while
        /// the matching id field is still copied, so the id is kept even when no object is
        /// attached.
        /// </summary>
        public static RealmDrillDown ToDB(this SyncDrillDownDTO drillDownDTO,
            Func<string, RealmDrawing> drawingResolver,
            Func<string, RealmUser> userResolver,
            Func<string, RealmTeam> teamResolver)
        {
            drillDownDTO.AssertNotNull(nameof(drillDownDTO));
            // Both DrawingId and LinkedDrawingId go through the same drawingResolver.
            return new RealmDrillDown
            {
                Id = drillDownDTO.Id,

                CreatedDate = drillDownDTO.CreatedDate,
                ReceivedDate = drillDownDTO.ReceivedDate,
                SyncedDate = drillDownDTO.SyncedDate,

                DrawingId = drillDownDTO.DrawingId,
                LinkedDrawingId = drillDownDTO.LinkedDrawingId,

                X = drillDownDTO.X,
                Y = drillDownDTO.Y,

                Drawing = drawingResolver?.Invoke(drillDownDTO.DrawingId),
                LinkedDrawing = drawingResolver?.Invoke(drillDownDTO.LinkedDrawingId),

                CreatedByUserId = drillDownDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(drillDownDTO.CreatedByUserId),
                CreatedByTeamId = drillDownDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(drillDownDTO.CreatedByTeamId)
            };
        }
    }
}
