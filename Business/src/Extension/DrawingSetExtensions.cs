/*
 * Converts a synced drawing set DTO into a RealmDrawingSet, copying its title, sort order and
 * dates and attaching the creating user and team returned by optional lookups.
 */
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using System;

namespace Business.Extension
{
    internal static class DrawingSetExtensions
    {
        public static RealmDrawingSet ToDB(this SyncDrawingSetDTO drawingSetDTO, Func<string, RealmUser> userResolver, Func<string, RealmTeam> teamResolver)
        {
            drawingSetDTO.AssertNotNull(nameof(drawingSetDTO));

            // A null userResolver or teamResolver leaves CreatedByUser or CreatedByTeam null,
            // while the matching id is still copied from the DTO.
            return new RealmDrawingSet()
            {
                Id = drawingSetDTO.Id,
                CreatedDate = new DateTimeOffset(drawingSetDTO.CreatedDate),
                ReceivedDate = new DateTimeOffset(drawingSetDTO.ReceivedDate),
                SyncedDate = new DateTimeOffset(drawingSetDTO.SyncedDate),
                Sort = drawingSetDTO.Sort,
                Title = drawingSetDTO.Title,
                CreatedByUserId = drawingSetDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(drawingSetDTO.CreatedByUserId),
                CreatedByTeamId = drawingSetDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(drawingSetDTO.CreatedByTeamId),
            };
        }
    }
}
