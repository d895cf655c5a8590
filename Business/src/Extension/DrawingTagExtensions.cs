/*
 * Maps a synced drawing tag DTO to a RealmDrawingTag with its title, dates and drawing id,
 * attaching the drawing found by an optional resolver.
 */
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Drawing;
using System;

namespace Business.Extension
{
    internal static class DrawingTagExtensions
    {
        public static RealmDrawingTag ToDB(this SyncDrawingTagDTO drawingTagDTO, Func<string, RealmDrawing> drawingResolver)
        {
            drawingTagDTO.AssertNotNull(nameof(drawingTagDTO));

            // With a null drawingResolver, Drawing stays null and only DrawingId records the
            // owning drawing.
            var drawingTag = new RealmDrawingTag()
            {
                Id = drawingTagDTO.Id,
                Title = drawingTagDTO.Title,
                SyncedDate = new DateTimeOffset(drawingTagDTO.SyncedDate),
                ReceivedDate = new DateTimeOffset(drawingTagDTO.ReceivedDate),
                CreatedDate = new DateTimeOffset(drawingTagDTO.CreatedDate),
                DrawingId = drawingTagDTO.DrawingId,
                Drawing = drawingResolver?.Invoke(drawingTagDTO.DrawingId)
            };

            return drawingTag;
        }
    }
}
