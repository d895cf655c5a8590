/*
 * Maps a synced drawing DTO to a RealmDrawing. It copies the fields and dates and resolves four
 * links through caller-supplied lookups: the drawing set, the creating user, the creating team and
 * the image resource. Each resolved link is stored next to its raw id, and nothing here persists
 * the result.
 */
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using System;

namespace Business.Extension
{
    internal static class DrawingExtensions
    {
        public static RealmDrawing ToDB(this SyncDrawingDTO drawingDTO, Func<string, RealmDrawingSet> drawingSetResolver, Func<string, RealmUser> userResolver, Func<string, RealmTeam> teamResolver, Func<string, RealmResource> resourceResolver)
        {
            drawingDTO.AssertNotNull(nameof(drawingDTO));

            // The set, user and team resolvers are optional, and a null one leaves that link null.
            // resourceResolver is invoked without the null-conditional operator, so it must be
            // supplied. It receives DrawingImageResourceId even when that id is null or empty.
            var result = new RealmDrawing()
            {
                Id = drawingDTO.Id,
                DrawingSetId = drawingDTO.DrawingSetId,
                CreatedDate = new DateTimeOffset(drawingDTO.CreatedDate),
                ReceivedDate = new DateTimeOffset(drawingDTO.ReceivedDate),
                SyncedDate = new DateTimeOffset(drawingDTO.SyncedDate),
                Sort = drawingDTO.Sort,
                IsDefault = drawingDTO.IsDefault,
                Title = drawingDTO.Title,
                DrawingSet = drawingSetResolver?.Invoke(drawingDTO.DrawingSetId),
                CreatedByUserId = drawingDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(drawingDTO.CreatedByUserId),
                CreatedByTeamId = drawingDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(drawingDTO.CreatedByTeamId),
                DrawingImageResourceId = drawingDTO.DrawingImageResourceId,
                DrawingImage = resourceResolver.Invoke(drawingDTO.DrawingImageResourceId)
            };

            return result;
        }
    }
}
