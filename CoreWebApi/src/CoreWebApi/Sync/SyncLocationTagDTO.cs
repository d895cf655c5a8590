/*
 * Holds one tag on a location for sync. MessagePack keys are the property names.
 */
using System;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    /// <summary>
    /// A tag set on a location.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncLocationTagDTO : ISyncedEntity
    {
        public string Id { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        /// <summary>
        /// The location that carries the tag.
        /// </summary>
        public string LocationId { get; set; } = string.Empty;
    }
}
