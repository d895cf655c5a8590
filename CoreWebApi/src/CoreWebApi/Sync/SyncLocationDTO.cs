/*
 * Carries one titled location point at X, Y on a drawing, with an ExternalReference string, as a
 * MessagePack map keyed by property name. A new instance starts with empty strings, zero
 * coordinates and DateTime.MinValue dates.
 */
using System;
using MessagePack;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncLocationDTO : ISyncedEntity, ICreatedByIdEntity
    {
        public string Id { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public string DrawingId { get; set; } = string.Empty;
        public double Y { get; set; }
        public double X { get; set; }
        public DateTime CreatedDate { get; set; }
        public string ExternalReference { get; set; } = string.Empty;
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        /// <summary>
        /// A nullable int, so null rather than zero marks it as unset, and MessagePack writes that
        /// null as nil.
        /// </summary>
        public int? ClientId { get; set; }
    }
}
