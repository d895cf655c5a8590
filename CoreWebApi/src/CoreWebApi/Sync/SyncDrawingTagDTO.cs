/*
 * Carries one drawing tag as a MessagePack map keyed by property name. Unlike most sync DTOs here,
 * it has no creator user or team fields, only its Title, DrawingId and three timestamps.
 */
using System;
using MessagePack;
using CoreWebApi.Models.Interface;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncDrawingTagDTO : ISyncedEntity
    {
        public string Id { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public string DrawingId { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
    }
}
