/*
 * Carries one drawing as a MessagePack map keyed by property name, so renaming a property changes
 * its key on the wire. A new instance starts with empty strings, zero sort values, false IsDefault
 * and DateTime.MinValue dates.
 */
using System;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncDrawingDTO : ISyncedEntity, ICreatedByIdEntity
    {
        public string Id { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public string DrawingSetId { get; set; } = string.Empty;
        public string DrawingImageResourceId { get; set; } = string.Empty;
        public DateTime SyncedDate { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        public bool IsDefault { get; set; }
        /// <summary>
        /// DrawingSetSort and Sort are two separate integers, and each is zero unless a sender sets
        /// it.
        /// </summary>
        public int DrawingSetSort { get; set; }
        public int Sort { get; set; }
    }
}
